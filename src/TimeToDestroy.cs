/*
 * Destroys its own GameObject death_time seconds after it starts.
 */
using UnityEngine;

public class TimeToDestroy : MonoBehaviour {

    public float death_time;

	void Start () {
        Destroy(this.gameObject, death_time);
	}
}
