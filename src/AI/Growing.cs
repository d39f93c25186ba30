/* Get each tree's growing point.
 * 
 * 
 * Data: 2016/5/3
 * 
 * 
 * 
 */ 

using UnityEngine;
using HutongGames.PlayMaker;

namespace AI
{
	/// <summary>
	/// Growing  class.
	/// </summary>
	[ActionCategory("AI")]
	public class Growing : FsmStateAction
	{
		/// <summary>
		/// The Status.
		/// </summary>
		public TreeStatus	status;

		public override void OnEnter( )
		{

		}

		public override void OnUpdate( )
		{
			// Ends this state once growth points reach or pass LimitPoint; Setting adds to them.
			if( status.GrowPoint >= status.LimitPoint )
			{
				Finish( );
			}
		}

		public void Setting( int value )
		{
			status.GrowPoint	+= value;
		}
	}
}
