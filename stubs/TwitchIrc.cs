// Stand-in for the TwitchIrc asset: a small IRC client that logs in to the chat server of TWITCH_IRC_HOST and TWITCH_IRC_PORT (default localhost 6667), joins the channel and raises its lines as events on the game's thread.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Irc;
using Irc.Utils;

public class TwitchIrc : MonoBehaviour
{
	static TwitchIrc instance;

	/// <summary>
	/// The one client, kept across levels.
	/// </summary>
	public static TwitchIrc Instance
	{
		get
		{
			if( instance == null )
			{
				GameObject obj = new GameObject( "TwitchIrc" );
				DontDestroyOnLoad( obj );
				instance = obj.AddComponent<TwitchIrc>( );
			}
			return instance;
		}
	}

	public string Username;
	public string OauthToken;
	public string Channel;

	public event Action<ChannelMessageEventArgs> OnChannelMessage;
	public event Action<UserJoinedEventArgs> OnUserJoined;
	public event Action<UserLeftEventArgs> OnUserLeft;
	public event Action<string> OnServerMessage;
	public event Action<Exception> OnExceptionThrown;

	TcpClient client;
	StreamWriter writer;
	readonly ConcurrentQueue<object> received = new ConcurrentQueue<object>( );

	public void Connect( )
	{
		Close( );
		try
		{
			client = new TcpClient( Environment.GetEnvironmentVariable( "TWITCH_IRC_HOST" ) ?? "localhost" , int.Parse( Environment.GetEnvironmentVariable( "TWITCH_IRC_PORT" ) ?? "6667" ) );
			writer = new StreamWriter( client.GetStream( ) , new UTF8Encoding( false ) ) { NewLine = "\r\n" , AutoFlush = true };
			TcpClient reading = client;
			StreamReader reader = new StreamReader( client.GetStream( ) , Encoding.UTF8 );
			new Thread( ( ) => Read( reading , reader ) ) { IsBackground = true }.Start( );
			Send( "PASS " + OauthToken );
			Send( "NICK " + Username );
			Send( "USER " + Username + " 0 * :" + Username );
			Send( "JOIN " + Channel );
		}
		catch( Exception e )
		{
			OnExceptionThrown?.Invoke( e );
		}
	}

	public void Message( string text )
	{
		Send( "PRIVMSG " + Channel + " :" + text );
	}

	void Send( string line )
	{
		try
		{
			writer?.WriteLine( line );
		}
		catch( IOException e )
		{
			OnExceptionThrown?.Invoke( e );
		}
	}

	void Read( TcpClient reading , StreamReader reader )
	{
		try
		{
			for( string line = reader.ReadLine( ) ; line != null ; line = reader.ReadLine( ) )
				received.Enqueue( line );
		}
		catch( Exception e )
		{
			if( reading == client )
				received.Enqueue( e );
		}
	}

	/// <summary>
	/// Raises what the reader thread has queued, on the game's thread.
	/// </summary>
	void Update( )
	{
		object item;
		while( received.TryDequeue( out item ) )
		{
			if( item is Exception )
			{
				OnExceptionThrown?.Invoke( (Exception)item );
				continue;
			}
			IrcLine line = new IrcLine( (string)item );
			if( line.Command == "PING" )
				Send( "PONG :" + line.Text );
			else if( line.Command == "PRIVMSG" )
				OnChannelMessage?.Invoke( new ChannelMessageEventArgs { From = line.Nick , Message = line.Text } );
			else if( line.Command == "JOIN" )
				OnUserJoined?.Invoke( new UserJoinedEventArgs( ) );
			else if( line.Command == "PART" )
				OnUserLeft?.Invoke( new UserLeftEventArgs( ) );
			else
				OnServerMessage?.Invoke( line.Text );
		}
	}

	void OnDestroy( )
	{
		Close( );
		instance = null;
	}

	void Close( )
	{
		TcpClient closing = client;
		client = null;
		writer = null;
		closing?.Close( );
	}
}

namespace Irc
{
	public class ChannelMessageEventArgs
	{
		public string From;
		public string Message;
	}

	public class UserJoinedEventArgs { }

	public class UserLeftEventArgs { }
}

namespace Irc.Utils
{
	/// <summary>
	/// One line from the server: [:nick!user@host] COMMAND arguments [:text].
	/// </summary>
	public class IrcLine
	{
		public string Nick = "";
		public string Command;
		public string Text = "";

		public IrcLine( string line )
		{
			if( line.StartsWith( ":" ) )
			{
				int space = line.IndexOf( ' ' );
				Nick = line.Substring( 1 , space < 0 ? line.Length - 1 : space - 1 ).Split( '!' )[0];
				line = space < 0 ? "" : line.Substring( space + 1 );
			}
			int colon = line.IndexOf( " :" );
			if( colon >= 0 )
			{
				Text = line.Substring( colon + 2 );
				line = line.Substring( 0 , colon );
			}
			Command = line.Split( ' ' )[0];
		}
	}
}
