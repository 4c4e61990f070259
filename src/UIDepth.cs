/*
 * On start, sets draw order: in UI mode it adds a Canvas if needed and overrides its sorting to
 * layer "UI" with the given order; otherwise it sets every child renderer's sortingOrder.
 */
using UnityEngine;
public class UIDepth : MonoBehaviour
{
	public int order;
	public bool isUI = true;

	void Start ()
	{
		if (isUI) {
			Canvas canvas = GetComponent<Canvas> ();
			if (canvas == null) {
				canvas = gameObject.AddComponent<Canvas> ();
			}
			canvas.overrideSorting = true;
			canvas.sortingLayerName = "UI";
			canvas.sortingOrder = order;
		} else {
			Renderer[] renders = GetComponentsInChildren<Renderer> ();
			foreach (var item in renders) {
				item.sortingOrder = order;
			}
		}
	}
}
