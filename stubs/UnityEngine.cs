// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): the members that the scripts call, and PlayerLoop.Frame, which runs one frame as Unity's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Destroys the object and its children now, or after t seconds.
		/// </summary>
		public static void Destroy( GameObject obj , float t = 0 )
		{
			if( t > 0 )
			{
				PlayerLoop.Run( null , DestroyLater( obj , t ) );
				return;
			}
			// Without a delay, this stub destroys at once, sending OnDestroy and removing the
			// object during the call. Unity puts off the destruction until the end of the current
			// frame.
			if( obj.destroyed )
				return;
			obj.destroyed = true;
			foreach( Transform child in obj.transform.children.ToArray( ) )
				Destroy( child.gameObject );
			foreach( MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>( ) )
				behaviour.Send( "OnDestroy" );
			obj.transform.parent = null;
			GameObject.scene.Remove( obj );
		}

		static IEnumerator DestroyLater( GameObject obj , float t )
		{
			yield return new WaitForSeconds( t );
			Destroy( obj );
		}

		public static void DontDestroyOnLoad( GameObject obj )
		{
			obj.kept = true;
		}

		/// <summary>
		/// Copies the object and its components, active, at the position.
		/// </summary>
		public static GameObject Instantiate( GameObject original , Vector3 position , Quaternion rotation )
		{
			// Only the components are copied, not the children. The copy is always active, and its
			// Awake waits for the next Frame. Unity clones the whole hierarchy, keeps the
			// original's active state and calls Awake during Instantiate.
			GameObject copy = new GameObject( original.name + "(Clone)" ) { tag = original.tag };
			foreach( Component component in original.components.Skip( 1 ) )
				copy.components.Add( component.CopyTo( copy ) );
			copy.transform.position = position;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>( );
		internal readonly List<Component> components = new List<Component>( );
		internal bool kept, destroyed;
		bool active = true;
		public string tag;
		public readonly Transform transform;

		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>( );
			scene.Add( this );
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		public void SetActive( bool value )
		{
			// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
			// scripts.
			active = value;
		}

		public T AddComponent<T>( ) where T : Component, new( )
		{
			T component = new T( ) { gameObject = this };
			components.Add( component );
			return component;
		}

		public T GetComponent<T>( )
		{
			return components.OfType<T>( ).FirstOrDefault( );
		}

		public T[] GetComponents<T>( )
		{
			return components.OfType<T>( ).ToArray( );
		}

		public T GetComponentInChildren<T>( )
		{
			return transform.children.Select( child => child.gameObject.GetComponentInChildren<T>( ) ).Prepend( GetComponent<T>( ) ).FirstOrDefault( found => found != null );
		}

		public static GameObject FindGameObjectWithTag( string tag )
		{
			// A tag that is not defined just finds nothing in this stub, unlike Unity, which
			// throws.
			return scene.FirstOrDefault( obj => obj.tag == tag && obj.activeInHierarchy );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>( )
		{
			return gameObject.GetComponent<T>( );
		}

		internal Component CopyTo( GameObject obj )
		{
			Component copy = (Component)MemberwiseClone( );
			copy.gameObject = obj;
			if( copy is MonoBehaviour behaviour )
				behaviour.awoken = behaviour.started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// These two fields are independent here, and moving a parent leaves its children in place.
		/// In Unity, localPosition is the position relative to the parent.
		/// </summary>
		public Vector3 position, localPosition;
		internal readonly List<Transform> children = new List<Transform>( );
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove( this );
				parentTransform = value;
				value?.children.Add( this );
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild( int index )
		{
			return children[index];
		}

		public void Translate( Vector3 translation )
		{
			position = position + translation;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine( string methodName )
		{
			StartCoroutine( (IEnumerator)Method( methodName ).Invoke( this , null ) );
		}

		public void StartCoroutine( IEnumerator routine )
		{
			PlayerLoop.Run( this , routine );
		}

		MethodInfo Method( string name )
		{
			return GetType( ).GetMethod( name , BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
		}

		/// <summary>
		/// Calls a message such as Start or Update when the script has it; what it throws is logged.
		/// </summary>
		internal void Send( string message , params object[] args )
		{
			try
			{
				Method( message )?.Invoke( this , args );
			}
			catch( TargetInvocationException e )
			{
				Debug.Log( e.InnerException );
			}
		}
	}

	/// <summary>
	/// The host's call: runs one frame as Unity's player loop does.
	/// </summary>
	public static class PlayerLoop
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		static readonly List<Routine> routines = new List<Routine>( );
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>( );

		public static void Frame( float deltaTime )
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Each( behaviour => { if( !behaviour.awoken ) { behaviour.awoken = true; behaviour.Send( "Awake" ); } } );
			Each( behaviour => { if( !behaviour.started ) { behaviour.started = true; behaviour.Send( "Start" ); } } );
			Each( behaviour => { if( behaviour.started ) behaviour.Send( "Update" ); } );

			Collider[] colliders = GameObject.scene.Where( obj => obj.activeInHierarchy ).SelectMany( obj => obj.GetComponents<Collider>( ) ).ToArray( );
			for( int i = 0 ; i < colliders.Length ; i++ )
			{
				for( int j = i + 1 ; j < colliders.Length ; j++ )
				{
					Collider a = colliders[i], b = colliders[j];
					// Any two active colliders fire OnTriggerEnter on both sides here, whereas
					// Unity also needs one marked as a trigger and a Rigidbody involved.
					if( Vector3.Distance( a.transform.position , b.transform.position ) >= a.radius + b.radius )
						touching.Remove( ( a , b ) );
					else if( touching.Add( ( a , b ) ) )
					{
						Trigger( a , b );
						Trigger( b , a );
					}
				}
			}

			foreach( Routine routine in routines.ToArray( ) )
			{
				if( routine.owner != null && !routine.owner.gameObject.activeInHierarchy )
					routines.Remove( routine );
				else if( Time.time >= routine.resumeAt && routines.Remove( routine ) )
					Step( routine );
			}
		}

		static void Each( Action<MonoBehaviour> call )
		{
			foreach( MonoBehaviour behaviour in GameObject.scene.ToArray( ).SelectMany( obj => obj.GetComponents<MonoBehaviour>( ) ).ToArray( ) )
			{
				if( behaviour.gameObject.activeInHierarchy )
					call( behaviour );
			}
		}

		static void Trigger( Collider self , Collider other )
		{
			foreach( MonoBehaviour behaviour in self.gameObject.GetComponents<MonoBehaviour>( ) )
				behaviour.Send( "OnTriggerEnter" , other );
		}

		internal static void Run( MonoBehaviour owner , IEnumerator steps )
		{
			Step( new Routine { owner = owner , steps = steps } );
		}

		/// <summary>
		/// Runs a coroutine to its next yield and waits there: a WaitForSeconds its time, else one frame.
		/// </summary>
		static void Step( Routine routine )
		{
			try
			{
				if( !routine.steps.MoveNext( ) )
					return;
			}
			catch( Exception e )
			{
				Debug.Log( e );
				return;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.resumeAt = Time.time + ( wait == null ? 0 : wait.seconds );
			routines.Add( routine );
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x , float y , float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right { get { return new Vector3( 1 , 0 , 0 ); } }
		public static Vector3 down { get { return new Vector3( 0 , -1 , 0 ); } }
		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }

		public static Vector3 operator +( Vector3 a , Vector3 b ) { return new Vector3( a.x + b.x , a.y + b.y , a.z + b.z ); }
		public static Vector3 operator -( Vector3 a , Vector3 b ) { return new Vector3( a.x - b.x , a.y - b.y , a.z - b.z ); }
		public static Vector3 operator *( Vector3 a , float d ) { return new Vector3( a.x * d , a.y * d , a.z * d ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x , v.y ); }

		public static float Distance( Vector3 a , Vector3 b )
		{
			return ( a - b ).magnitude;
		}

		public static Vector3 MoveTowards( Vector3 current , Vector3 target , float maxDistanceDelta )
		{
			float distance = Distance( current , target );
			return distance <= maxDistanceDelta ? target : current + ( target - current ) * ( maxDistanceDelta / distance );
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2( float x , float y )
		{
			this.x = x;
			this.y = y;
		}

		public static float Distance( Vector2 a , Vector2 b )
		{
			return Vector3.Distance( new Vector3( a.x , a.y , 0 ) , new Vector3( b.x , b.y , 0 ) );
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion( ); } }
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		/// <summary>
		/// Destroys every object of the scene but those kept across levels; the host then builds the level.
		/// </summary>
		public static void LoadLevel( string name )
		{
			loadedLevelName = name;
			foreach( GameObject obj in GameObject.scene.ToArray( ) )
			{
				if( !obj.kept )
					Object.Destroy( obj );
			}
		}

		public static void OpenURL( string url )
		{
			// This stub prints the address instead of opening it as Unity does.
			Console.WriteLine( "OpenURL: " + url );
		}
	}

	/// <summary>
	/// Plays nothing: there is no renderer here.
	/// </summary>
	public class Animator : Component
	{
		public void Play( string stateName ) { }
		public void SetBool( string name , bool value ) { }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	/// <summary>
	/// A sphere: two colliders touch when they come closer than the sum of their radii.
	/// </summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds( float seconds )
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class RequireComponent : Attribute
	{
		public RequireComponent( Type type ) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class InputField : Component
	{
		public string text;
	}
}
