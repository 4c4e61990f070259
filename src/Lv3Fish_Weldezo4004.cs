/*
 * Moves this object to localPos over dt seconds, then plays the attached DOTweenAnimation and
 * swaps which of the two sprites is visible every 0.4s until the loop's timer passes the given
 * duration. Start leaves sr_1 opaque and sr_2 transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Lv3Fish_Weldezo4004 : MonoBehaviour
{
	public SpriteRenderer sr_1;
	public SpriteRenderer sr_2;
	public float dt = 1f;
	public Vector3 localPos;
	public DOTweenAnimation doTweenAnimation;

	private bool isAction;

	private void Start()
	{
		sr_1.color = new Color(1, 1, 1, 1);
		sr_2.color = new Color(1, 1, 1, 0);
	}

	public void StartAction(float duration)
	{
		StartCoroutine(_Action(duration));
	}

	private IEnumerator _Action(float duration)
	{
		Sequence seque = DOTween.Sequence();
		// The sprite flipping and the DOTweenAnimation only begin once the move to localPos has
		// finished.
		yield return transform.DOLocalMove(localPos, dt).WaitForCompletion();
		doTweenAnimation.DOPlay();
		bool loop = true;
		float timer = 0;
		int audioCount = 0;
		while (loop)
		{
			sr_1.color = new Color(1, 1, 1, 1);
			sr_2.color = new Color(1, 1, 1, 0);

			yield return new WaitForSeconds(.4f);

			// audioCount is 0 to 4 on the first five cycles, so the water-drop sound plays at most
			// five times however long the loop runs.
			if (audioCount < 5)
			{
				MsgCenter.Instance.SendToMsg(new PlayAudioMsg("waterdrop", AudioPlayTag.None, false, 1));
			}

			sr_1.color = new Color(1, 1, 1, 0);
			sr_2.color = new Color(1, 1, 1, 1);

			yield return new WaitForSeconds(.4f);

			audioCount++;
			// Time advances 0.4 per cycle though each cycle waits 0.8s, so duration = 2 runs six
			// cycles, about 4.8s.
			timer += 0.4f;
			if (timer > duration)
			{
				loop = false;
			}
		}
	}
}
