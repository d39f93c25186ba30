// The host's part: builds the Title scene and MainScene as their scene files would.
using System;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using GMCommandLine;

/// <summary>
/// What the host and the tests reach in MainScene.
/// </summary>
public class MainScene
{
	/// <summary>
	/// Its states go Wait, then Run on Begin, then Lost or Victory, as Main wires them below.
	/// </summary>
	public PlayMakerFSM Level;
	public GrowUp Grow;
	public BulldozerStatus Car;
	public TreeStatus MotherTree;
	public TreeStatus[] Trees;
	public SmallDarkyMag Darkies;
	public MainGameUI UI;
	public IRCTool IRC;
	public GMCommandUI Console;
}

public static class Scenes
{
	public static TitleSetIRCInfo Title( string botId , string token , string channel )
	{
		// Objects from the previous level are destroyed first, except those kept across levels, so
		// Title is built into an emptied scene.
		Application.LoadLevel( "Title" );
		TitleSetIRCInfo title = new GameObject( "Title" ).AddComponent<TitleSetIRCInfo>( );
		// The order matters: index 0 is the bot id, 1 the token and 2 the channel.
		title.IRC_infoInputs = new[] { Input( botId ) , Input( token ) , Input( channel ) };
		return title;
	}

	public static MainScene Main( )
	{
		Application.LoadLevel( "MainScene" );
		MainScene scene = new MainScene( );

		GameObject gameState = new GameObject( "GameState" );
		scene.Level = gameState.AddComponent<PlayMakerFSM>( );
		GameStateFsm gameStateFsm = gameState.AddComponent<GameStateFsm>( );

		GameObject treeManager = new GameObject( "TreeManager" );
		scene.Grow = treeManager.AddComponent<GrowUp>( );
		scene.Grow.LevelFsm = scene.Level;
		scene.Grow.MathText = Child( treeManager , "MathText" , 0 ).AddComponent<Text>( );
		// MaxMath is the number viewers spend their letters from; in the tests "-tree aaBc" takes
		// 4 from it and leaves 53.
		scene.Grow.MaxMath = 57;

		GameObject darkies = new GameObject( "SmallDarkies" );
		scene.Darkies = darkies.AddComponent<SmallDarkyMag>( );
		// The three darkies sit at x -3, -2 and -1, behind the car at 0.
		for( int i = 0 ; i < 3 ; i++ )
			Child( darkies , "SmallDarky" , i - 3 ).AddComponent<SmallDarkyStatus>( );

		GameObject catchAnime = new GameObject( "CatchAnime" );
		catchAnime.AddComponent<TimeToDestroy>( ).death_time = 3;
		// Left inactive, so PlayerLoop runs none of its scripts and gives it no collisions; a copy
		// made by Instantiate starts out active.
		catchAnime.SetActive( false );

		// Unit gives the car an Animator and a Collider of radius 0.5; carAI.ani below relies on
		// that Animator.
		GameObject car = Unit( "Car" , "Car" , 0 );
		scene.Car = car.AddComponent<BulldozerStatus>( );
		scene.Car.HealthPoint = 3;
		scene.Car.MoveSpeed = 0.5f;
		scene.Car.AttackPower = 1;
		CarAI carAI = car.AddComponent<CarAI>( );
		carAI.TreeManager = treeManager;
		carAI.GameState = scene.Level;
		carAI.ani = car.GetComponent<Animator>( );
		carAI.SmokeParticle = Child( car , "Smoke" , 0 );
		carAI.SmokeParticle.SetActive( false );
		PlayMakerFSM carFsm = car.AddComponent<PlayMakerFSM>( );
		// Run, Idle and Death have no "State/" prefix, so those events work from any state; Attack
		// is reached only by Attack sent while in Run.
		carFsm.StartState = "Idle";
		State( carFsm , "Run" , carAI.Move , "Run" );
		State( carFsm , "Idle" , null , "Idle" );
		State( carFsm , "Attack" , carAI.Attack , "Run/Attack" );
		State( carFsm , "Death" , carAI.Death , "Death" );

		GameObject motherTree = Unit( "MotherTree" , "Tree" , 13 );
		scene.MotherTree = motherTree.AddComponent<TreeStatus>( );
		scene.MotherTree.HealthPoint = 1;
		scene.Grow.MotherTree = motherTree;
		PlayMakerFSM dieFsm = motherTree.AddComponent<PlayMakerFSM>( );
		dieFsm.FsmName = "DieFSM";
		dieFsm.StartState = "Alive";
		// Begin sent while Alive enters Die and calls CallHurt once; Die has no way out.
		State( dieFsm , "Die" , scene.MotherTree.CallHurt , "Alive/Begin" );

		scene.Trees = new TreeStatus[3];
		Sprite[] symbols = { new Sprite( ) , new Sprite( ) , new Sprite( ) };
		for( int i = 0 ; i < 3 ; i++ )
		{
			// The trees are TreeA, TreeB and TreeC at x 4, 7 and 10 (4 + 3i), between the car at 0
			// and the MotherTree at 13; each Symbol child sits at its tree's x.
			GameObject tree = Unit( "Tree" + (char)( 'A' + i ) , "Tree" , 4 + 3 * i );
			TreeStatus status = scene.Trees[i] = tree.AddComponent<TreeStatus>( );
			status.type = Config.UnitType.ChildTree;
			status.Command = i + 1;
			status.LimitPoint = 19;
			status.HealthPoint = 2;
			status.AttackDistance = 3;
			status.AttackSpeed = 2;
			TreeAI treeAI = tree.AddComponent<TreeAI>( );
			treeAI.Symbol_show = Child( tree , "Symbol" , 4 + 3 * i ).AddComponent<SpriteRenderer>( );
			// All three trees share this one sprite array.
			treeAI.symbols = symbols;
			treeAI.sdm = scene.Darkies;
			treeAI.catch_Anime = catchAnime;
			PlayMakerFSM treeFsm = tree.AddComponent<PlayMakerFSM>( );
			treeFsm.StartState = "Idle";
			// Runaway is reached only from Growing and has no exits, so a runaway tree takes no
			// further events. Growing/Growing lets Growing be re-entered, which calls Growed
			// again. No state has a FINISHED transition, so a state stays entered until the next
			// event after its method has run.
			State( treeFsm , "Growing" , treeAI.Growed , "Idle/Growing" , "Attack/Growing" , "Growing/Growing" );
			State( treeFsm , "Idle" , treeAI.PlayIdleAnime , "Growing/Idle" , "Attack/Idle" );
			State( treeFsm , "Runaway" , treeAI.Runaway , "Growing/Runaway" );
			State( treeFsm , "Attack" , treeAI.Attack , "Idle/Attack" );
			State( treeFsm , "Death" , treeAI.Death , "Idle/Death" , "Growing/Death" , "Attack/Death" );
			scene.Grow.trees.Add( tree );
		}

		scene.Level.StartState = "Wait";
		// Lost and Victory are reached only from Run, so either event sent during Wait is ignored.
		State( scene.Level , "Run" , ( ) => carAI.SetBehavior( "Run" ) , "Wait/Begin" );
		State( scene.Level , "Lost" , null , "Run/Lost" );
		State( scene.Level , "Victory" , null , "Run/Victory" );
		gameStateFsm.SmallDarkManager = scene.Darkies;
		gameStateFsm.CarInfo = scene.Car;

		scene.UI = new GameObject( "MainGameUI" ).AddComponent<MainGameUI>( );
		scene.UI.PlayFsm = scene.Level;
		scene.IRC = new GameObject( "IRCTool" ).AddComponent<IRCTool>( );
		scene.IRC.errorMessageUI = new GameObject( "ErrorPanel" );
		// The error panel starts hidden; the tests read activeInHierarchy to see whether it was
		// shown.
		scene.IRC.errorMessageUI.SetActive( false );

		GameObject console = new GameObject( "GMConsole" );
		scene.Console = console.AddComponent<GMCommandUI>( );
		scene.Console.InputText = Child( Child( console , "InputPanel" , 0 ) , "InputText" , 0 ).AddComponent<Text>( );
		scene.Console.CommandContent = Child( Child( console , "CommandPanel" , 0 ) , "CommandContent" , 0 ).AddComponent<Text>( );
		scene.Console.HandleBtn = Child( console , "HandleBtn" , 0 );
		scene.Console.SwitchBtn = Child( console , "SwitchBtn" , 0 );
		// The switch button's label is found with GetComponentInChildren, so this Text child must
		// exist.
		Child( scene.Console.SwitchBtn , "Text" , 0 ).AddComponent<Text>( );
		return scene;
	}

	static InputField Input( string text )
	{
		InputField field = new GameObject( "InputField" ).AddComponent<InputField>( );
		field.text = text;
		return field;
	}

	/// <summary>
	/// Only the world position is set; Transform here does not work it out from the parent, so each
	/// child gets x directly.
	/// </summary>
	static GameObject Child( GameObject parent , string name , float x )
	{
		GameObject child = new GameObject( name );
		child.transform.parent = parent.transform;
		child.transform.position = new Vector3( x , 0 , 0 );
		return child;
	}

	/// <summary>
	/// A tagged object at x with an Animator and a Collider.
	/// </summary>
	static GameObject Unit( string name , string tag , float x )
	{
		GameObject unit = new GameObject( name ) { tag = tag };
		unit.transform.position = new Vector3( x , 0 , 0 );
		unit.AddComponent<Animator>( );
		unit.AddComponent<Collider>( );
		return unit;
	}

	/// <summary>
	/// A state that calls the method on entry (none when null), reached from each "State/Event" or "Event" given.
	/// </summary>
	static void State( PlayMakerFSM fsm , string state , Action method , params string[] from )
	{
		// Each key is assigned, not added: calling State twice for one name replaces its actions,
		// and a repeated transition string points to the last state given. A null method gives an
		// empty action list, which counts as all finished, so FINISHED is sent at once on entry.
		fsm.States[state] = method == null ? new FsmStateAction[0] : new FsmStateAction[] { new CallMethod( method ) };
		foreach( string transition in from )
			fsm.Transitions[transition] = state;
	}
}
