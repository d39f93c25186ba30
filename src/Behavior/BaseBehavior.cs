/* BaseBehavior
 * 
 * 
 * Data: 2016/7/12
 * 
 * 
 */ 
using UnityEngine;

/// <summary>
/// Behavior.
/// </summary>
namespace Behavior
{
	/// <summary>
	/// Base behavior.
	/// </summary>
	public class BaseBehavior<T>
	{
		/// <summary>
		/// The default does nothing; subclasses override it to act on obj.
		/// </summary>
		public virtual void Run( T setting , GameObject obj ){ }
	}
}
