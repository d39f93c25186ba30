/*
 * Runs the game end to end over TCP. Each test builds Title and MainScene, starts the IRC tool
 * connecting, and checks what the game does with lines from a chat server. The first test joins as
 * a second client, sends chat that starts the game and spends letters, then reads the bot's reply.
 * The second checks the error panel for a blank token, a blank channel, and a refused login from a
 * listener of its own that TWITCH_IRC_PORT points the client to.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Through the chat server that stubs/chat-server starts on 127.0.0.1:6667.
/// </summary>
public class ChatTests
{
	static MainScene Connected( string token , string channel = "mychannel" )
	{
		// TwitchIrc is kept across levels, so it is destroyed first; its OnDestroy closes the
		// connection and clears the instance, and the next use of Instance builds a fresh client.
		UnityEngine.Object.Destroy( TwitchIrc.Instance.gameObject );
		Scenes.Title( "mybot" , token , channel ).StartBtn( );
		MainScene scene = Host.Started( );
		scene.IRC.DoConnect( );
		return scene;
	}

	/// <summary>
	/// Returns the first line containing text, or null if the stream ends first; a read that
	/// outlasts ReceiveTimeout throws instead.
	/// </summary>
	static string ReadUntil( StreamReader reader , string text )
	{
		string line;
		do
			line = reader.ReadLine( );
		while( line != null && !line.Contains( text ) );
		return line;
	}

	[Fact]
	public void AViewersChatStartsTheGameGrowsTheTreesAndIsAnswered( )
	{
		MainScene scene = Connected( "oauth:local" );
		using TcpClient viewer = new TcpClient( "127.0.0.1" , 6667 ) { ReceiveTimeout = 20000 };
		StreamReader reader = new StreamReader( viewer.GetStream( ) );
		StreamWriter writer = new StreamWriter( viewer.GetStream( ) ) { NewLine = "\r\n" , AutoFlush = true };
		// One write carries the whole login, and the embedded CRLFs split it into four lines.
		writer.WriteLine( "PASS oauth:local\r\nNICK viewer1\r\nUSER viewer1 0 * :viewer1\r\nJOIN #mychannel" );
		Assert.NotNull( ReadUntil( reader , "mybot" ) );
		writer.WriteLine( "PRIVMSG #mychannel :-startgame" );
		Host.Until( ( ) => scene.Level.ActiveStateName == "Run" );
		writer.WriteLine( "PRIVMSG #mychannel :-tree aaBc" );
		// 57 minus the four letters of aaBc is 53; case is ignored, so the points come to 2, 1, 1.
		Host.Until( ( ) => scene.Grow.MaxMath == 53 );
		Assert.Equal( "53" , scene.Grow.MathText.text );
		Assert.Equal( new[] { 2 , 1 , 1 } , Array.ConvertAll( scene.Trees , tree => tree.GrowPoint ) );
		Assert.EndsWith( "PRIVMSG #mychannel :@viewer1     KeyIn:  2個A 1個B 1個C" , ReadUntil( reader , "KeyIn" ) );
	}

	[Fact]
	public void ABlankTokenOrChannelOrAFailedLoginShowsTheErrorPanel( )
	{
		Assert.True( Connected( "" ).IRC.errorMessageUI.activeInHierarchy );
		Assert.True( Connected( "oauth:local" , "" ).IRC.errorMessageUI.activeInHierarchy );
		// Port 0 lets the system pick a free port, which the environment variable then hands to
		// the client in place of the chat server.
		TcpListener server = new TcpListener( IPAddress.Loopback , 0 );
		server.Start( );
		Environment.SetEnvironmentVariable( "TWITCH_IRC_PORT" , ( (IPEndPoint)server.LocalEndpoint ).Port.ToString( ) );
		try
		{
			MainScene scene = Connected( "oauth:wrong" );
			// Connecting alone leaves the panel hidden; only the NOTICE written below shows it.
			Assert.False( scene.IRC.errorMessageUI.activeInHierarchy );
			using TcpClient bot = server.AcceptTcpClient( );
			new StreamWriter( bot.GetStream( ) ) { AutoFlush = true }.Write( ":tmi.twitch.tv NOTICE * :Error logging in\r\n" );
			Host.Until( ( ) => scene.IRC.errorMessageUI.activeInHierarchy );
			Assert.Contains( "http://localhost/help" , Host.Printed( ( ) => scene.IRC.GoUrl( "http://localhost/help" ) ) );
			scene.IRC.BackTitle( );
			Assert.Equal( "Title" , Application.loadedLevelName );
		}
		finally
		{
			Environment.SetEnvironmentVariable( "TWITCH_IRC_PORT" , null );
			server.Stop( );
		}
	}
}
