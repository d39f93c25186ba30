using UnityEngine;
using GMCommandLine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GrowUp : MonoBehaviour {

    public GameObject MotherTree;
    public PlayMakerFSM LevelFsm;
		
	public List<GameObject> trees = new List<GameObject>();

    public Text MathText;

	public int MaxMath = 57;		//用來顯示的總數字。

    // Use this for initialization
    void Start () {
		GMTool.Instance.RegisterClass (typeof(GrowUp), this);
    }

    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// Gives tree grow up
    /// Add the specified value.
    /// </summary>
    /// <param name="value">Value.</param>
    [GMMethod("Growing")]
	public bool GrowingCommand ( string[] value )
    {
		if (LevelFsm != null && LevelFsm.ActiveStateName != "Run") {
			return false;
		}
		// The A, B and C counts sit at indices 1 to 3.
		if (value.Length < 4) {
			return false;
		}
		// Modify Math feature.
		//第1 2 3個array(陣列)存的是A B C數量
		MaxMath -= int.Parse (value[1]);
		MaxMath -= int.Parse (value[2]);
		MaxMath -= int.Parse (value[3]);
		// Clamped at zero; e.g. 5 left minus 3, 2 and 4 shows 0, not -4.
		if ( MaxMath < 0 ){
			MaxMath		= 0;
		}
		if ( MathText != null ){
			MathText.text = MaxMath.ToString( );
		}

		//Tree responded
		foreach( GameObject tree in trees ){
			TreeAI ta		= tree.GetComponent<TreeAI>( );
			// Command picks which count feeds this tree, so it must be 1, 2 or 3; e.g. Command 2
			// adds the B count.
			ta.Setting ( System.Convert.ToInt32( value[ta.status.Command] ) );
			
		}
		return true;
    }

    public bool DetectMotherLive( )
    {
        if (MotherTree.GetComponent<TreeStatus>().HealthPoint <= 0)
            return false;
        return true;
    }

}
