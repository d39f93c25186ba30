/* Smalldarky Move Behavior
 * 
 * 
 * Data: 2016/7/12
 * 
 * 
 */ 
using UnityEngine;
using Behavior;

namespace Behavior
{
	/// <summary>
	/// Moving setting.
	/// </summary>
	public class MovingSetting
	{
		public Vector3	Destination;
		public float	Speed;
	}

	/// <summary>
	/// Move.
	/// </summary>
	public class Move : BaseBehavior<MovingSetting>
	{
		/// <summary>
		/// Run the specified setting and obj.
		/// </summary>
		/// <param name="setting">Setting.</param>
		/// <param name="obj">Object.</param>
		public override void Run (MovingSetting setting, GameObject obj)
		{
			// Speed is units per second; deltaTime keeps it frame-rate independent, and
			// MoveTowards never passes Destination.
			obj.transform.position	= Vector3.MoveTowards( obj.transform.position , setting.Destination , setting.Speed*Time.deltaTime);
		}
	}
}
