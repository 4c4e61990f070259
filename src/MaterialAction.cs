/*
 * Base holding a material and the name of its property to animate.
 */
using UnityEngine;
using DG.Tweening;

public class MaterialAction : MonoBehaviour
{

	public Material material;


	public string nameStr;
}
