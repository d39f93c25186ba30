/*
 * Checks the game's rules on MainScene as Scenes builds it. Most tests send GM commands through
 * GMTool or chat lines through IRC_Info_Adapter, run game time with Host.Run, and read the result
 * from the scene. The last three load an empty level and drive single parts directly: a hand-made
 * FSM around AI.Growing, then Move and Attack, then TimeToDestroy. StartCounter is a command class
 * that PlayStartsTheGameOnce registers with GMTool to count StartGame calls.
 */
using System.Linq;
using UnityEngine;
using HutongGames.PlayMaker;
using Behavior;
using GMCommandLine;
using Xunit;

public class GameTests
{
	class StartCounter
	{
		public int Starts;

		/// <summary>
		/// The attribute names the GM command dispatched to this method, and Starts counts its
		/// calls.
		/// </summary>
		[GMMethod( "StartGame" )]
		public bool StartGame( string[] parameters )
		{
			Starts++;
			return true;
		}
	}

	static int[] GrowPoints( MainScene scene )
	{
		return scene.Trees.Select( tree => tree.GrowPoint ).ToArray( );
	}

	/// <summary>
	/// A channel with or without the leading '#' must be saved as "#mychannel".
	/// </summary>
	[Theory]
	[InlineData( "mychannel" )]
	[InlineData( "#mychannel" )]
	public void TitleSavesTheLoginAndLoadsMainScene( string channel )
	{
		TitleSetIRCInfo title = Scenes.Title( "mybot" , "oauth:local" , channel );
		title.StartBtn( );
		Assert.Equal( "mybot" , Config.TwitchIRC_connectInfo.Instance.getBot_ID( ) );
		Assert.Equal( "oauth:local" , Config.TwitchIRC_connectInfo.Instance.getIRC_Token( ) );
		Assert.Equal( "#mychannel" , Config.TwitchIRC_connectInfo.Instance.getChannel_Name( ) );
		Assert.Equal( "MainScene" , Application.loadedLevelName );
		Assert.Contains( "twitchapps.com/tmi" , Host.Printed( title.TockenUrl ) );
	}

	[Fact]
	public void ChatMessagesRunCommandsAndCountLettersInEitherCase( )
	{
		MainScene scene = Host.Started( );
		IRC_Info_Adapter.Instance.Adapter_ViewerMessages( "viewer1" , "-startgame" );
		// "-tree" has no letters and "tree aaa" lacks the dash, so neither may count. "-Tree
		// AbCcx" gives A 1, b 1 and Cc 2; x is ignored, so 57 - 4 = 53.
		IRC_Info_Adapter.Instance.Adapter_ViewerMessages( "viewer1" , "-tree" );
		IRC_Info_Adapter.Instance.Adapter_ViewerMessages( "viewer1" , "tree aaa" );
		IRC_Info_Adapter.Instance.Adapter_ViewerMessages( "viewer1" , "-Tree AbCcx" );
		Assert.Equal( "Run" , scene.Level.ActiveStateName );
		Assert.Equal( new[] { 1 , 1 , 2 } , GrowPoints( scene ) );
		Assert.Equal( 53 , scene.Grow.MaxMath );
	}

	[Fact]
	public void GrowingRunsOnlyInRunAndTheNumberStopsAtZero( )
	{
		MainScene scene = Host.Started( );
		// While the level waits, GrowingCommand is refused and changes neither the number nor the
		// points.
		Assert.False( scene.Grow.GrowingCommand( new[] { "viewer1" , "1" , "0" , "0" } ) );
		Assert.Equal( 57 , scene.Grow.MaxMath );
		Assert.Equal( new[] { 0 , 0 , 0 } , GrowPoints( scene ) );
		GMTool.Instance.HandleCommand( "StartGame" );
		// 30 + 20 + 10 = 60 is more than 57, yet the number stops at 0 and the trees still get all
		// 60 points.
		Assert.True( GMTool.Instance.HandleCommand( "Growing viewer1 30 20 10" ) );
		Assert.Equal( 0 , scene.Grow.MaxMath );
		Assert.Equal( "0" , scene.Grow.MathText.text );
		Assert.Equal( new[] { 30 , 20 , 10 } , GrowPoints( scene ) );
	}

	[Fact]
	public void TreesGrowToMediumAndMatureAndARunawayTakesADarky( )
	{
		MainScene scene = Host.Started( );
		GMTool.Instance.HandleCommand( "StartGame" );
		// With LimitPoint 19, 7 points leave TreeA a seedling, 8 make TreeB Medium and 19 make
		// TreeC mature.
		GMTool.Instance.HandleCommand( "Growing viewer1 7 8 19" );
		Host.Run( 0.1f );
		Assert.Equal( new[] { Config.TreeGrowUpType.seedling , Config.TreeGrowUpType.Medium , Config.TreeGrowUpType.mature } , scene.Trees.Select( tree => tree.GrowUpType ) );
		// 13 more takes TreeA from 7 to 20, past its limit of 19, which must make it Runaway.
		GMTool.Instance.HandleCommand( "Growing viewer1 13 0 0" );
		Host.Run( 0.1f );
		Assert.Equal( Config.TreeGrowUpType.Runaway , scene.Trees[0].GrowUpType );
		Assert.Equal( "Runaway" , scene.Trees[0].GetComponent<PlayMakerFSM>( ).ActiveStateName );
		// The darky count must drop between 2.8 and 3.1 seconds after the runaway.
		Host.Run( 2.7f );
		Assert.Equal( 3 , scene.Darkies.GetSmallDarkyCount( ) );
		Host.Run( 0.3f );
		Assert.Equal( 2 , scene.Darkies.GetSmallDarkyCount( ) );
	}

	[Fact]
	public void AMatureTreeHitsTheCarInRangeOncePerAttackSpeed( )
	{
		MainScene scene = Host.Started( );
		// Mature TreeA is at x 4, 4 from the car, beyond AttackDistance 3, so no hit lands. Moved
		// to x 2, the car is hit within 0.1 s, not again by 1.6 s, and again by 2.6 s, in step
		// with AttackSpeed 2.
		scene.Trees[0].GetComponent<TreeAI>( ).Setting( 19 );
		Host.Run( 2.5f );
		Assert.Equal( 3 , scene.Car.HealthPoint );
		scene.Car.transform.position = new Vector3( 2 , 0 , 0 );
		Host.Run( 0.1f );
		Assert.Equal( 2 , scene.Car.HealthPoint );
		Host.Run( 1.5f );
		Assert.Equal( 2 , scene.Car.HealthPoint );
		Host.Run( 1 );
		Assert.Equal( 1 , scene.Car.HealthPoint );
	}

	[Fact]
	public void TheCarDrivesHitsTheTreesItTouchesAndFellsTheMotherTree( )
	{
		MainScene scene = Host.Started( );
		// The car stays at 0 until StartGame; then MoveSpeed 0.5 carries it about 0.5 in a second.
		Host.Run( 1 );
		Assert.Equal( 0 , scene.Car.transform.position.x );
		GMTool.Instance.HandleCommand( "StartGame" );
		Host.Run( 1 );
		Assert.InRange( scene.Car.transform.position.x , 0.4f , 0.6f );
		// After 7 s of driving the car is near x 3.5, less than the radii sum of 1 from TreeA at
		// 4, so TreeA has lost one of its 2 health.
		Host.Run( 6 );
		Assert.Equal( 1 , scene.Trees[0].HealthPoint );
		Host.Run( 30 );
		Assert.Equal( 0 , scene.MotherTree.HealthPoint );
		Assert.Equal( "Lost" , scene.Level.ActiveStateName );
	}

	[Fact]
	public void TheCarAtZeroHealthSinksInSmokeAndVictoryFollows( )
	{
		MainScene scene = Host.Started( );
		GMTool.Instance.HandleCommand( "StartGame" );
		// Health is set to 0 directly, not by attacks; within 0.5 s the car must show smoke, sink
		// below y 0 and bring Victory.
		scene.Car.HealthPoint = 0;
		Host.Run( 0.5f );
		Assert.True( scene.Car.GetComponent<CarAI>( ).SmokeParticle.activeInHierarchy );
		Assert.True( scene.Car.transform.position.y < 0 );
		Assert.Equal( "Victory" , scene.Level.ActiveStateName );
	}

	[Fact]
	public void WithEveryDarkyKilledTheRunningLevelIsLost( )
	{
		MainScene scene = Host.Started( );
		// Four kills on three darkies leave LifeIndex at 3, so the extra kill changes nothing.
		for( int i = 0 ; i < 4 ; i++ )
			scene.Darkies.KillDarky( );
		Assert.Equal( 3 , scene.Darkies.LifeIndex );
		Assert.Equal( 0 , scene.Darkies.GetSmallDarkyCount( ) );
		Host.Run( 0.1f );
		// Lost is reached only from Run, so the level keeps waiting until StartGame and only then
		// turns Lost.
		Assert.Equal( "Wait" , scene.Level.ActiveStateName );
		GMTool.Instance.HandleCommand( "StartGame" );
		Host.Run( 0.1f );
		Assert.Equal( "Lost" , scene.Level.ActiveStateName );
	}

	[Fact]
	public void PlayStartsTheGameOnce( )
	{
		MainScene scene = Host.Started( );
		StartCounter counter = new StartCounter( );
		GMTool.Instance.RegisterClass( typeof( StartCounter ) , counter );
		// PlayGame runs both as a GM command and from the UI, yet StartGame must reach the counter
		// exactly once.
		GMTool.Instance.HandleCommand( "PlayGame" );
		scene.UI.OnPlayGame( );
		Assert.Equal( 1 , counter.Starts );
		Assert.Equal( "Run" , scene.Level.ActiveStateName );
	}

	[Fact]
	public void TheGMConsoleListsAndRunsCommandsUnlessCollapsed( )
	{
		MainScene scene = Host.Started( );
		GMCommandUI console = scene.Console;
		console.InputText.text = "start";
		console.OnInputTextChange( );
		Assert.Equal( "startgame" , console.CommandContent.text );
		Assert.False( GMTool.Instance.HandleCommand( "nosuch" ) );
		// While collapsed, the label reads ">>" and OnHandleCommand does nothing; a second switch
		// makes the same text run.
		console.OnSwitchBtn( );
		Assert.Equal( ">>" , console.SwitchBtn.GetComponentInChildren<UnityEngine.UI.Text>( ).text );
		console.InputText.text = "StartGame";
		console.OnHandleCommand( );
		Assert.Equal( "Wait" , scene.Level.ActiveStateName );
		console.OnSwitchBtn( );
		console.OnHandleCommand( );
		Assert.Equal( "Run" , scene.Level.ActiveStateName );
		// Once the console is destroyed, GMTool must list no commands at all.
		UnityEngine.Object.Destroy( console.gameObject );
		Assert.Empty( GMTool.Instance.AvailableCommands( "" ) );
	}

	[Fact]
	public void AGrowingStateFinishesOnceTheGrowPointsReachTheLimit( )
	{
		// Loading another level clears MainScene's objects, so only the objects made here take
		// part.
		Application.LoadLevel( "Tests" );
		GameObject tree = new GameObject( "Tree" );
		AI.Growing growing = new AI.Growing { status = tree.AddComponent<TreeStatus>( ) };
		growing.status.LimitPoint = 3;
		PlayMakerFSM fsm = tree.AddComponent<PlayMakerFSM>( );
		fsm.StartState = "Growing";
		fsm.States["Growing"] = new FsmStateAction[] { growing };
		fsm.States["Grown"] = new FsmStateAction[] { new AI.Idle( ) };
		// With LimitPoint 3, Setting 2 keeps the state in Growing; one more point reaches 3, the
		// action finishes and FINISHED moves the FSM to Grown.
		fsm.Transitions["Growing/FINISHED"] = "Grown";
		fsm.Transitions["Grown/FINISHED"] = "Growing";
		growing.Setting( 2 );
		Host.Run( 0.1f );
		Assert.Equal( "Growing" , fsm.ActiveStateName );
		growing.Setting( 1 );
		Host.Run( 0.1f );
		Assert.Equal( "Grown" , fsm.ActiveStateName );
	}

	[Fact]
	public void MoveStepsTowardTheDestinationAndAttackTakesHealth( )
	{
		Application.LoadLevel( "Tests" );
		GameObject unit = new GameObject( "Unit" );
		MovingSetting moving = new MovingSetting { Destination = new Vector3( 1 , 0 , 0 ) , Speed = 3 };
		// No frame runs here, so deltaTime is set by hand: Speed 3 × 0.1 moves 0.3 per call, and
		// the fourth call stops at 1 rather than reaching 1.2.
		Time.deltaTime = 0.1f;
		new Move( ).Run( moving , unit );
		Assert.Equal( 0.3f , unit.transform.position.x , 4 );
		new Move( ).Run( moving , unit );
		new Move( ).Run( moving , unit );
		new Move( ).Run( moving , unit );
		Assert.Equal( 1 , unit.transform.position.x );
		TreeStatus target = new GameObject( "Target" ).AddComponent<TreeStatus>( );
		target.HealthPoint = 3;
		// Power 2 takes the target from 3 health to 1.
		new Attack( ).Run( new AttackSetting { Power = 2 , Target = target.gameObject } , unit );
		Assert.Equal( 1 , target.HealthPoint );
	}

	[Fact]
	public void TimeToDestroyRemovesItsObjectAfterDeathTime( )
	{
		Application.LoadLevel( "Tests" );
		GameObject anime = new GameObject( "Anime" ) { tag = "Anime" };
		// With death_time 1 the object must still be found at 0.9 s and be gone by 1.1 s.
		anime.AddComponent<TimeToDestroy>( ).death_time = 1;
		Host.Run( 0.9f );
		Assert.NotNull( GameObject.FindGameObjectWithTag( "Anime" ) );
		Host.Run( 0.2f );
		Assert.Null( GameObject.FindGameObjectWithTag( "Anime" ) );
	}
}
