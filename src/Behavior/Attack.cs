/* Smalldarky Attack Behavior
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
	/// Attack Setting
	/// </summary>
	public class AttackSetting{
		/// <summary>
		/// The Power.
		/// </summary>
		public int			Power;
		/// <summary>
		/// The attack sped.
		/// </summary>
		public float		AttackSpeed;
		/// <summary>
		/// Target.
		/// </summary>
		public GameObject	Target;
	}

	/// <summary>
	/// Attack.
	/// </summary>
	public class Attack : BaseBehavior<AttackSetting>
	{
		/// <summary>
		/// Run the specified setting and obj.
		/// </summary>
		/// <param name="setting">Setting.</param>
		/// <param name="obj">Object.</param>
		public override void Run( AttackSetting setting , GameObject obj )
		{
			// Target must carry a BaseStatus component or this throws; health is not clamped, so
			// it can drop below zero.
			setting.Target.GetComponent<BaseStatus>( ).HealthPoint -= setting.Power;
		}

	}
}
