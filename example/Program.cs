// The host's part: builds Title with the login, presses Start and Connect, then runs MainScene's frames at 30 a second, with standard input typed into the GM console.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main( string[] args )
	{
		if( args.Length < 3 )
		{
			Console.WriteLine( "usage: Example <bot id> <token> <channel>" );
			return;
		}
		// Scenes.Main's LoadLevel destroys every object not kept across levels, so StartBtn has to
		// take the login from the Title fields before MainScene is built.
		Scenes.Title( args[0] , args[1] , args[2] ).StartBtn( );
		MainScene scene = Scenes.Main( );
		// A zero-length frame runs each new script's Awake, Start and one Update before DoConnect,
		// without moving Time.time forward.
		PlayerLoop.Frame( 0 );
		scene.IRC.DoConnect( );

		ConcurrentQueue<string> typed = new ConcurrentQueue<string>( );
		// Console.ReadLine blocks, so a background thread reads standard input and passes lines
		// through the concurrent queue. Being a background thread, it does not keep the process
		// alive once Main returns.
		new Thread( ( ) => { for( string line = Console.ReadLine( ) ; line != null ; line = Console.ReadLine( ) ) typed.Enqueue( line ); } ) { IsBackground = true }.Start( );
		// The loop also ends when a typed command loads another level, not only on Victory or
		// Lost.
		for( int frame = 1 ; Application.loadedLevelName == "MainScene" ; frame++ )
		{
			string line;
			while( typed.TryDequeue( out line ) )
			{
				scene.Console.InputText.text = line;
				scene.Console.OnInputTextChange( );
				Console.WriteLine( "GM commands: " + scene.Console.CommandContent.text );
				// A command that throws is only logged, so one bad line does not stop the frames.
				try
				{
					scene.Console.OnHandleCommand( );
				}
				catch( Exception e )
				{
					Debug.Log( e.Message );
				}
			}
			// Game time advances a fixed 1/30 s per frame whatever the real time taken; Sleep(33)
			// only paces it near real time.
			PlayerLoop.Frame( 1 / 30f );
			string state = scene.Level.ActiveStateName;
			// Prints once per 30 frames, which is one game second (frame 60 prints as "2s"), and
			// always on the final frame.
			if( frame % 30 == 0 || state == "Victory" || state == "Lost" )
			{
				Console.WriteLine( "{0,3}s {1} | car x {2:0.0} health {3} | {4} | number {5} | darkies {6} | error panel {7}" ,
					frame / 30 , state , scene.Car.transform.position.x , scene.Car.HealthPoint ,
					string.Join( " | " , scene.Trees.Select( tree => tree.gameObject.name + " " + tree.GrowPoint + " " + tree.GrowUpType + " health " + tree.HealthPoint ) ) ,
					scene.Grow.MaxMath , scene.Darkies.GetSmallDarkyCount( ) , scene.IRC.errorMessageUI.activeInHierarchy ? "shown" : "hidden" );
			}
			if( state == "Victory" || state == "Lost" )
				break;
			Thread.Sleep( 33 );
		}
	}
}
