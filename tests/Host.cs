using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Runs the scenes as the example builds them, frame by frame.
/// </summary>
static class Host
{
	public const float Frame = 1 / 30f;

	public static MainScene Started( )
	{
		MainScene scene = Scenes.Main( );
		PlayerLoop.Frame( Frame );
		return scene;
	}

	public static void Run( float seconds )
	{
		for( float time = 0 ; time < seconds ; time += Frame )
			PlayerLoop.Frame( Frame );
	}

	/// <summary>
	/// Runs frames until done, for 20 s at the most, as the chat needs real time.
	/// </summary>
	public static void Until( Func<bool> done )
	{
		DateTime end = DateTime.Now.AddSeconds( 20 );
		while( !done( ) && DateTime.Now < end )
		{
			PlayerLoop.Frame( Frame );
			Thread.Sleep( 5 );
		}
		Assert.True( done( ) );
	}

	public static string Printed( Action action )
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter( );
		Console.SetOut( printed );
		try
		{
			action( );
		}
		finally
		{
			Console.SetOut( console );
		}
		return printed.ToString( );
	}
}
