using UnityEngine;

/// <summary>
/// Subtype so the car's stats can be fetched by GetComponent.
/// </summary>
public class BulldozerStatus : BaseStatus {
	public BulldozerStatus () {}
}
