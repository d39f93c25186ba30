using UnityEngine;

/// <summary>
/// Shared stat fields for the bulldozer, trees and small darkies.
/// </summary>
public class BaseStatus : MonoBehaviour
{
	/// <summary>
	/// Creature common state.
	/// </summary>
	public int      HealthPoint;
	public float    MoveSpeed;
    public int AttackPower; //使用到的部分，是他的攻擊可以進行範圍搜索。
    public int AttackDistance;
    public float AttackSpeed;
}
