/*
 * Declares one method through which an implementer returns its position as a Vector3.
 */
using UnityEngine;

public interface IGridObject
{
    Vector3 GiveGridPos();
}
