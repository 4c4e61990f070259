/*
 * Keeps a lazily created list of UGUITranfrom members without duplicates. When one member is
 * activated, it hides the handles of every other member, so only the activated one keeps its
 * handles shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UGUITransfrom_Group : MonoBehaviour
{
	List<UGUITranfrom> _transforms;

	List<UGUITranfrom> transforms {
		get {
			if (_transforms == null) {
				_transforms = new List<UGUITranfrom> ();
			}
			return _transforms;
		}
	}

	public void Regist (UGUITranfrom component)
	{
		if (!transforms.Contains (component)) {
			transforms.Add (component);
		}
	}

	public void ActiveBtn (MonoBehaviour mono)
	{
		foreach (var item in transforms) {
			if (item != mono) {
				item.ActiveBtn (false);
			}
		}
	}
}
