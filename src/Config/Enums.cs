/*
 * Declares enums for unit behaviour, tree kind, child tree growth stage and tree idle variant;
 * members take default integer values from zero in declaration order.
 */
using UnityEngine;

namespace Config
{
    //单位的行为状态
    public enum Behaviors
    {
        Idle,
        Run,
        Attack,
        Death,
        Growing,
    }

    //玩家树类型：母树和子树
    public enum UnitType
    {
        MotherTree,
        ChildTree
    }

    //子树的成长状态：分为幼苗、中型、成长和逃跑
    public enum TreeGrowUpType
    {
        seedling,
        Medium,
        mature,
        Runaway,
    }

    /// <summary>
    /// Tree idle variants; values run from 0 to 3.
    /// </summary>
    public enum Tree_IdleEnum
    {
        idle_small, //幼苗状态
        idle_mid,   //生长状态
        Big_idle,  //成熟状态
        Magic_Idle, //降临状态：通过母树控制
    }

}
