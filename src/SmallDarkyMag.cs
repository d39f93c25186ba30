/*
 * Holds the small darkies found as children at start and removes them one per KillDarky call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmallDarkyMag : MonoBehaviour {

    public int LifeIndex;
    public List<GameObject> Darkies = new List<GameObject>();
	void Start () {
		int count = transform.childCount;
		for (int i = 0; i < count; i++) {
			Darkies.Add(transform.GetChild(i).gameObject);
		}
	}

	public int GetSmallDarkyCount( )
	{
		// Counts the live children, not the list, so destroyed darkies drop out once Unity
		// finishes the Destroy.
		return transform.childCount;
	}

    public void KillDarky()
    {
        // Caps removals at three.
        if (LifeIndex >= 3)
        {
            return;
        }
        Destroy( Darkies[LifeIndex] );
        LifeIndex++;
    }
}
