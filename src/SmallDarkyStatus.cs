/*
 * Small darky stats, identical to BaseStatus with no additions.
 */
using UnityEngine;

public class SmallDarkyStatus : BaseStatus {
    public SmallDarkyStatus() { }
}
