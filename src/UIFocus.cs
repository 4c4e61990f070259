/*
 * Lets raycasts hit this element only while IsFocus is true, whatever the point.
 */
using UnityEngine;

public class UIFocus : MonoBehaviour,ICanvasRaycastFilter
{

	public bool IsFocus;

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return IsFocus;
	}
}
