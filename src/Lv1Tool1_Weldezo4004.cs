/*
 * Plays task one once the dragged button has been dropped onto this object. It fades its own
 * sprite in, raises the water and starts the particles. It then starts the petals and repeats a
 * drip sound every 0.1 s until the petals' callback sets a local flag. Afterwards it stops the
 * particles, sinks and shrinks the water and petals, adds a mission point and fades out. Finally
 * it deactivates itself and calls endCB.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.Events;

//任务一

public class Lv1Tool1_Weldezo4004 : CharacterBase
{
    public Transform water;
    public Lv1Petal_Weldezo4004 petal;
    public ParticleSystem ps;
    public GameObject panel;

    public void BeginAction(UnityAction endCB)
    {
        StartCoroutine(_Action(endCB));
    }

    IEnumerator _Action(UnityAction endCB)
    {
        // A local flag captured by the petals' callback; the loop below polls it.
        bool petalsDone = false;
        yield return GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.2f).WaitForCompletion();
        water.DOScale(1, 1);
        water.DOLocalMoveY(0, 1);
        SendMsg(new PlayAudioMsg("fish in water2", AudioPlayTag.None, false, 1, null));
        yield return new WaitForSeconds(1);
        ps.Play();

        petal.BeginAction( () =>
        
        {
            petalsDone = true;
        });

        // The petals take 0.2 s each plus a final 0.2 s, so with five petals this loop plays the
        // drip about twelve times.
        while (!petalsDone)
        {
            SendMsg(new PlayAudioMsg("waterdrop", AudioPlayTag.None, false, 1, null));

            yield return new WaitForSeconds(0.1f);
        }


        yield return new WaitForSeconds(1);

        
        ps.Stop();

        yield return new WaitForSeconds(4);


        water.DOLocalMoveY (-5.4f, 1);
        petal.transform.DOLocalMoveY(-5.4f, 1);
        petal.transform.DOScale(0, 1);

        yield return water.transform.DOScale(0, 1).WaitForCompletion();

        SendMsg(new SceneCharacter_AddMissionPointMsg(1, 1));

        yield return GetComponent<SpriteRenderer>().DOColor (new Color(1,1,1,0) ,0.3f).WaitForCompletion();
        CommonFunction.SimplePlayParticle("ReplaceParticle");


        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None, false, 1, null));

        SendMsg(new PlayAudioMsg("10.feels good", AudioPlayTag.Once, false, 1));
        yield return new WaitForSeconds(1);
        // Deactivating stops this object's coroutines only at their next yield, so endCB below
        // still runs; a yield placed between these lines would lose it.
        this.gameObject.SetActive(false);
        if (endCB != null)
            endCB();
    }
}
