using UnityEngine;
using GMCommandLine;
/// <summary>
/// Game state fsm.
/// </summary>
[RequireComponent(typeof(PlayMakerFSM))]
public class GameStateFsm : MonoBehaviour
{
	public SmallDarkyMag SmallDarkManager;
	public BulldozerStatus CarInfo;
	private PlayMakerFSM m_LevelFsm;
	// Use this for initialization
	void Start ()
	{
		m_LevelFsm = GetComponent<PlayMakerFSM> ();
		// Registers this instance so GMTool can dispatch its GMMethod commands.
		GMTool.Instance.RegisterClass (typeof(GameStateFsm), this);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_LevelFsm.ActiveStateName == "Run" )
		{
			// Tested only in the Run state; no darkies left is checked first, so Lost wins when
			// both hold.
			if( SmallDarkManager.GetSmallDarkyCount() <= 0 )
			{
				m_LevelFsm.SendEvent ("Lost");
			}
			else if(CarInfo.HealthPoint <= 0)
			{
				m_LevelFsm.SendEvent ("Victory");
			
			}
		}
	}

	/// <summary>
	/// Start game.
	/// </summary>
	[GMMethod("StartGame")]
	public bool StartGame(string[] Parameters)
	{
		if (m_LevelFsm != null)
		{
			m_LevelFsm.SendEvent ("Begin");
			return true;
		}
		return false;
	}
}
