/*
 * Rocks the object about its local Z axis with DOTween: to +range, then to -range, then back to 0,
 * each move taking rate seconds, followed by a 4 s pause.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LoopSnake : MonoBehaviour
{

	public bool isActive = true;
	
	public float range = 10;

	public float rate = 1;

	private int dir = 1;
	private Quaternion srcRoate;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(LoopRotate());
	}

    IEnumerator LoopRotate()
    {
        // Clearing isActive stops the rocking after the current cycle.
        while (isActive && gameObject.activeSelf)
        {
			yield return transform.DOLocalRotate(new Vector3(0, 0, range*dir), rate).WaitForCompletion();
			// dir flips twice per cycle, so every cycle starts toward +range; with range 10 the
			// angles are 10, -10, 0.
			dir*=-1;
			
			yield return transform.DOLocalRotate(new Vector3(0, 0, range*dir), rate).WaitForCompletion();
			dir*=-1;
			
			yield return transform.DOLocalRotate(new Vector3(0, 0, 0), rate).WaitForCompletion();
			yield return new WaitForSeconds(4f);
        }
    }
}
