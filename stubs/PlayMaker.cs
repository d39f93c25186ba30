// Stand-in for PlayMaker: an FSM component that runs the graph of states, events and actions that the scene gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	public string FsmName = "FSM";
	public string StartState;
	/// <summary>
	/// "State/Event" (from that state) or "Event" (from any state) to the state it leads to.
	/// </summary>
	public Dictionary<string, string> Transitions = new Dictionary<string, string>( );
	public Dictionary<string, FsmStateAction[]> States = new Dictionary<string, FsmStateAction[]>( );

	public string ActiveStateName { get; private set; }
	int entries, finishedEntry;

	void Start( )
	{
		Enter( StartState );
	}

	void Update( )
	{
		int entry = entries;
		foreach( FsmStateAction action in Actions( ) )
		{
			if( entry == entries && !action.Finished )
				action.OnUpdate( );
		}
		SendFinished( entry );
	}

	/// <summary>
	/// Takes the event's transition from the active state, else from any state; an event with neither is ignored.
	/// </summary>
	public void SendEvent( string eventName )
	{
		string state;
		if( Transitions.TryGetValue( ActiveStateName + "/" + eventName , out state ) || Transitions.TryGetValue( eventName , out state ) )
			Enter( state );
	}

	void Enter( string state )
	{
		int entry = ++entries;
		ActiveStateName = state;
		foreach( FsmStateAction action in Actions( ) )
			action.Finished = false;
		foreach( FsmStateAction action in Actions( ) )
		{
			if( entry == entries )
				action.OnEnter( );
		}
		SendFinished( entry );
	}

	/// <summary>
	/// Once all the actions of the state entered have finished, the FSM gets FINISHED.
	/// </summary>
	void SendFinished( int entry )
	{
		if( entry == entries && entry != finishedEntry && Actions( ).All( action => action.Finished ) )
		{
			finishedEntry = entry;
			SendEvent( "FINISHED" );
		}
	}

	FsmStateAction[] Actions( )
	{
		FsmStateAction[] actions;
		return States.TryGetValue( ActiveStateName ?? "" , out actions ) ? actions : new FsmStateAction[0];
	}
}

namespace HutongGames.PlayMaker
{
	public class FsmStateAction
	{
		internal bool Finished;

		public virtual void OnEnter( ) { }
		public virtual void OnUpdate( ) { }

		public void Finish( )
		{
			Finished = true;
		}
	}

	/// <summary>
	/// Calls a script's method on entering its state, as the scenes' Call Method actions do.
	/// </summary>
	public class CallMethod : FsmStateAction
	{
		readonly Action method;

		public CallMethod( Action method )
		{
			this.method = method;
		}

		public override void OnEnter( )
		{
			method( );
			Finish( );
		}
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class ActionCategory : Attribute
	{
		public ActionCategory( string category ) { }
	}
}
