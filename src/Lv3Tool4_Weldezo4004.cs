/*
 * Plays a timed water sequence. The background fades in, the water moves up and grows, and the
 * particles and every fish run. After 4 s the particles stop, and 3.5 s later the water and fish
 * shrink away. onComplete is raised, then the background fades out and the object deactivates.
 * Start runs the sequence once, and DoAction starts it again.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Lv3Tool4_Weldezo4004 : CharacterBase
{
	public SpriteRenderer Bg;
	public SpriteRenderer water;

	public Lv3Fish_Weldezo4004[] fish;
	public Transform fishRoot;
	public ParticleSystem ps;
	public UnityEvent onComplete;

	protected IEnumerator Start()
    {
        yield return _Action();
    }

    public void DoAction()
    {
        StartCoroutine(_Action());
    }

    IEnumerator _Action()
    {
        SendMsg(new PlayAudioMsg("34.I really need a foot spa", AudioPlayTag.Once));

		yield return Bg.DOFade(1, 0.6f).WaitForCompletion();
		SendMsg(new PlayAudioMsg("fish in water2"));

		water.transform.DOLocalMoveY(-0.35f, 1);
		yield return water.transform.DOScale(1, 1).WaitForCompletion();
		ps.Play();


		foreach (var item in fish)
		{
			// Each fish is started with 4, and the particles also stop after 4 s.
			item.StartAction(4);
		}

		yield return new WaitForSeconds(4);
		ps.Stop();
		yield return new WaitForSeconds(3.5f);

		water.transform.DOLocalMoveY(-7, 1);
		fishRoot.DOLocalMoveY(-7, 1);
		fishRoot.DOScale(0, 1);

		yield return water.transform.DOScale(0, 1).WaitForCompletion();


		// onComplete fires before the background fade-out, so listeners run while the background
		// is still shown.
		onComplete.Invoke();

		yield return Bg.DOFade(0, 0.6f).WaitForCompletion();
		gameObject.SetActive(false);
    }
}
