using UnityEngine;

/// <summary>
/// A heavier version of IGridObject, with an index for fast grid conversion.
/// Use this for Non-Moving objects.
/// </summary>
public class GridObject : MonoBehaviour, IGridObject
{
	[HideInInspector]
	public Vector3 gridPos;
	[HideInInspector]
	public int gridIndex;

	void Start() { }

	public Vector3 GiveGridPos()
	{
		return gridPos;
	}
}
