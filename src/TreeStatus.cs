/*
 * Tree stats: growth points, the point threshold, the chat command index and the current growth
 * stage.
 */
using UnityEngine;

public class TreeStatus : BaseStatus
{
	public int			GrowPoint;
	public Config.UnitType	type;
	public int			Command;
    public int LimitPoint;

    public Config.TreeGrowUpType    GrowUpType;

    public void CallHurt( )
    {
        // Any hit both costs one point and hides the tree.
        HealthPoint--;
        gameObject.SetActive( false );
    }
}
