/*
 * Runs the bulldozer enemy. Each frame Update settles one behaviour value and sends its name as an
 * event to the attached PlayMaker FSM. Move, Attack, CallHurt and Death act on the car or its
 * target, while trigger contact and the timed coroutines rewrite the same field, so the next
 * Update forwards the change.
 */
using UnityEngine;
using System.Collections;

public class CarAI : MonoBehaviour {
	public BulldozerStatus 	status;
	public	PlayMakerFSM	pm;
	private Config.Behaviors behavior;
	public Vector3 			deststion;
	public GameObject		TreeManager;	//遊戲中的Tree管理 取得TreeGM 腳本中的資料 以便進行偵測死亡的Function
	private GrowUp 			gw;
    public PlayMakerFSM GameState;
    public Animator ani;
    public GameObject SmokeParticle;
    public GameObject target;

	void Start () {
		status		= GetComponent<BulldozerStatus>();
		pm			= GetComponent<PlayMakerFSM>();
		behavior			= Config.Behaviors.Idle;
        gw = TreeManager.GetComponent<GrowUp>();
	}

    public void SetBehavior (string value)
    {
        // Enum.Parse matches case-sensitively here and throws for a name that is not a
        // Config.Behaviors member.
        behavior = (Config.Behaviors)System.Enum.Parse(typeof(Config.Behaviors), value);
    }

	void Update () {
        //情況1：偵測死亡
		if (status.HealthPoint <= 0) {
			behavior = Config.Behaviors.Death;
		}

        //情況2：大神木死亡, 跳出輸出的判定
        if(!gw.DetectMotherLive())
        {
            behavior = Config.Behaviors.Idle;
            GameState.SendEvent("Lost");
        }

		pm.SendEvent(behavior.ToString());
	}

    /// <summary>
    /// SendEvent的方法中執行沒有生命週期的問題。
    /// 一旦功能寫在PlayMaker中的Frame Update會一直跟post有衝突。
    /// </summary>
    public void Move ()
    {
        ani.Play("walk");
		// Moves along local x at MoveSpeed units per second; at MoveSpeed 2 and 60 fps that is
		// about 0.033 units per frame.
		transform.Translate(Vector3.right * status.MoveSpeed * Time.deltaTime);
	}

    IEnumerator AniWait()
    {
        yield return new WaitForSeconds(1f);
        behavior = Config.Behaviors.Run;
    }

	public void Attack ()
    {
        ani.Play("attack");
        // The mother tree takes no damage here; its DieFSM receives Begin instead.
        if (target.name == "MotherTree") {
            PlayMakerFSM[] fsms = target.GetComponents<PlayMakerFSM>();
            foreach (PlayMakerFSM fsm in fsms) {
                if (fsm.FsmName == "DieFSM") {
                    fsm.SendEvent("Begin");
                }
            }
        } else {
            target.GetComponent<TreeAI>().CallHurt(status.AttackPower);
        }
        // Started by name; AniWait switches the behaviour to Run one second later.
        StartCoroutine("AniWait");
	}

    public void CallHurt ()
    {
		// Each call costs exactly one point, whatever the attacker's power.
		status.HealthPoint--;
	}

    IEnumerator DeathAniWait()
    {
        yield return new WaitForSeconds(2f);
        GameState.SendEvent("Victory");
    }

	public void Death ()
    {
        SmokeParticle.SetActive(true);
		transform.Translate(Vector3.down * status.MoveSpeed * Time.deltaTime);
        StartCoroutine("DeathAniWait");
	}

	/// <summary>
	/// 碰撞判斷進行狀態的切換
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter (Collider other) {
		// Only objects tagged Tree become the target.
		if (other.tag == "Tree") {
            behavior = Config.Behaviors.Attack;
            target = other.gameObject;
		}
    }
}
