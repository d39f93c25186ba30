using UnityEngine;
using HutongGames.PlayMaker;

namespace AI
{
	/// <summary>
	/// Idle.
	/// </summary>
	[ActionCategory("AI")]
	public class Idle : FsmStateAction
	{
		public Idle( ) { }

		/// <summary>
		/// Run does nothing; the idle state has no per-call work.
		/// </summary>
		public void Run( ) { }
	}
}
