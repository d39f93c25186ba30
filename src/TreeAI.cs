/*
 * Drives one tree. Growth points from chat pass through Setting and CheckGrowUpType, which advance
 * its stage, animation and behaviour, and Update sends the behaviour name to the PlayMaker FSM
 * each frame. Mature trees near the car attack on a timer, and runaway trees spawn a catch effect
 * and later remove a small darky.
 */
using UnityEngine;
using System.Collections;
using Behavior;


public class TreeAI : MonoBehaviour {

	public TreeStatus 		status;
	public PlayMakerFSM		pm;

	private	Config.Behaviors		behavior;

	/// <summary>
	/// Highest stage reached so far (2 for medium, 3 for mature, 4 for runaway); it stops a stage
	/// from triggering twice or going backwards.
	/// </summary>
	int GrowType;

	public SmallDarkyMag sdm;
	public SpriteRenderer Symbol_show;
	public Sprite[] symbols;

	private GameObject Enemy;
	public GameObject catch_Anime;

	private float			_distance;
	private float			timer=0;

	// Animation
	private Animator _anime;

	private Config.Tree_IdleEnum Anime_idleStatus;


	void Start () {
		status		= GetComponent<TreeStatus>();
		pm			= GetComponent<PlayMakerFSM>();
		behavior			= Config.Behaviors.Idle;

		Enemy		= GameObject.FindGameObjectWithTag ( "Car" );

		_anime		= gameObject.GetComponent<Animator>( );

		Anime_idleStatus = Config.Tree_IdleEnum.idle_small;

		//在command上的icon顯示
		Symbol_show.sprite = (status.Command==1? symbols[0] : status.Command == 2? symbols[1] : symbols[2]);

	}

	void Update () {
		//情況1：偵測死亡
		if (status.HealthPoint <= 0 ) {
			behavior = Config.Behaviors.Death;
		}

		// The timer keeps running between checks; the attack condition only looks at it when the
		// car is in range.
		timer += Time.deltaTime;
		// Vector3 converts to Vector2 here, so only the x and y distance counts.
		_distance	= Vector2.Distance( transform.position,  Enemy.transform.position );
		//情況2：偵測Smalldarky
		if( _distance < status.AttackDistance && (timer > status.AttackSpeed ))
		{
			
			// Non-mature trees also reset the timer, so a tree that matures in range still waits a
			// full AttackSpeed.
			if (status.GrowUpType == Config.TreeGrowUpType.mature) {
				behavior = Config.Behaviors.Attack;
			}
			timer = 0;
		}


		pm.SendEvent(behavior.ToString());
	}

	public void Growing( )
	{
		CheckGrowUpType( );
	}

	public void Attack( )
	{
		_anime.Play("Attack");
		// Always one point of damage; the status AttackPower is not used.
		Enemy.GetComponent<CarAI>().CallHurt();


		StartCoroutine ("AniWait");
	}

	public void PlayIdleAnime(){
		_anime.Play(Anime_idleStatus.ToString());
	}

	/// <summary>
	/// 攻擊動畫等待時間
	/// </summary>
	/// <returns>The wait.</returns>
	IEnumerator AniWait()
	{
		yield return new WaitForSeconds(1);
		behavior = Config.Behaviors.Idle;
	}

	/// <summary>
	/// Setting the specified value.
	/// </summary>
	/// <param name="value">Value.</param>
	public void Setting ( int value )
	{
		status.GrowPoint	+= value;
		Growing ();
	}

	public void CallHurt( int damage )
	{
		status.HealthPoint -= damage;
	}

	void CheckGrowUpType( )
	{
		// Checks run from highest stage down, and the first match returns. With LimitPoint 10,
		// GrowPoint 4 gives Medium, exactly 10 gives mature and 11 gives Runaway. A jump from 9 to
		// 12 skips mature entirely.
		if( status.GrowPoint > status.LimitPoint && GrowType < 4 )
		{
			status.GrowUpType = Config.TreeGrowUpType.Runaway;
			Anime_idleStatus = Config.Tree_IdleEnum.Magic_Idle;
			_anime.Play("been_Big");
			_anime.SetBool("GrowToMagic",true);
			GrowType = 4;
			behavior = Config.Behaviors.Growing;
			return;
		}
		if( status.GrowPoint == status.LimitPoint && GrowType < 3)
		{
			status.GrowUpType = Config.TreeGrowUpType.mature;
			Anime_idleStatus = Config.Tree_IdleEnum.Big_idle;
			_anime.SetBool ("GrowToBig",true);
			GrowType = 3;
			behavior = Config.Behaviors.Growing;
			return;
		}
		// Compared as a float: LimitPoint 7 needs 2.8, so GrowPoint 3.
		if (status.GrowPoint >= status.LimitPoint * 0.4f && GrowType < 2) {
			status.GrowUpType = Config.TreeGrowUpType.Medium;
			Anime_idleStatus = Config.Tree_IdleEnum.idle_mid;
			_anime.SetBool ("GrowToMid",true);
			GrowType = 2;
			behavior = Config.Behaviors.Growing;
			return;
		}
	}

	/// <summary>
	/// Death this instance.
	/// </summary>
	public void Death( )
	{
		_anime.Play ("Death");
		// Hides the tree after one second instead of destroying it.
		StartCoroutine (AniWaitTime (1));
	}

	public void Growed( )
	{
		// Runaway trees leave through the FSM event; other stages fall back to Idle.
		if (status.GrowUpType == Config.TreeGrowUpType.Runaway) {
			pm.SendEvent( "Runaway" );
		} else {
			behavior = Config.Behaviors.Idle;
		}
	}

	IEnumerator AniWaitTime(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.SetActive( false );
	}

	public void Runaway()
	{
		// Guards the index, since LifeIndex can reach the list length.
		if (sdm.LifeIndex < sdm.Darkies.Count) {
			Vector3 tar_position = sdm.Darkies[sdm.LifeIndex].gameObject.transform.position;
			// The effect appears six units to the left of the darky, at z -9.
			Instantiate(catch_Anime, new Vector3(tar_position.x - 6, tar_position.y, -9), Quaternion.identity);
			StartCoroutine(WaitKillDarky(3.0f));
		}
	}

	IEnumerator WaitKillDarky(float time)
	{
		yield return new WaitForSeconds (time);
		sdm.KillDarky ();
	}
}
