/*
 * When a dragged UI object hovers over this spot, the spot takes the object over. It disables the
 * spot's collider and the object's drag, then moves and tilts the object beside the spot. It rocks
 * the object four times, each with a "cup" sound and a star burst, then levels it and raises
 * onComplete. Finally it sends the object back and fades the spot out. The static isAction keeps a
 * second shake from starting on any instance while one runs.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Lv4Tool2_Weldezo4004 : ToolBase
{
    public UnityEvent onComplete;
    /// <summary>
    /// The flag is static, so one shake plays across all instances at a time. It is cleared at the
    /// end of _Action, or when the spot is destroyed (the level left) mid-shake.
    /// </summary>
    static bool isAction;
    protected override void OnDestroy()
    {
        base.OnDestroy();
        isAction = false;
    }
    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);
        if (!isAction)
        {
            StartCoroutine(_Action(go));
        }
    }

    IEnumerator _Action(GameObject go)
    {
        isAction = true;

        // The collider is not re-enabled here, so this spot takes a single shake.
        GetComponent<BoxCollider2D>().enabled = false;
        UGUIDrag ud = go.GetComponent<UGUIDrag>();
        ud.enabled = false;

        // The spot's position is captured first. The object then moves to it plus (0.3, 0.1) and
        // tilts to -30° over 0.5 s.
        Vector3 opos = transform.position;
        yield return new WaitForSeconds(0.2f);

        go.transform.DOMove(opos + new Vector3(0.3f, 0.1f), 0.5f);
        go.transform.DOLocalRotate(new Vector3(0, 0, -30), 0.5f);
        yield return new WaitForSeconds(0.5f);

        #region 4次旋转

        // Each beat snaps to +15° in 0.05 s, plays a sound, shows stars for 0.05 s, and swings to
        // -15° in 0.2 s, except the last, which returns to 0°. That totals 4×0.05 + 4×0.05 + 3×0.2
        // + 0.2 = 1.2 s.
        yield return go.transform.DOLocalRotate(new Vector3(0, 0, 15), 0.05f).WaitForCompletion();

        SendMsg(new PlayAudioMsg("cup", AudioPlayTag.Once));

        // One star effect is spawned here and reused by Play and Stop on the later beats.
        GameObject starEffect = CommonFunction.SimplePlayParticle("Effects_Star", transform.position);
        starEffect.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.05f);
        starEffect.GetComponent<ParticleSystem>().Stop();
        yield return go.transform.DOLocalRotate(new Vector3(0, 0, -15), 0.2f).WaitForCompletion();
        yield return go.transform.DOLocalRotate(new Vector3(0, 0, 15), 0.05f).WaitForCompletion();

        SendMsg(new PlayAudioMsg("cup", AudioPlayTag.Once));
        starEffect.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.05f);
        starEffect.GetComponent<ParticleSystem>().Stop();
        yield return go.transform.DOLocalRotate(new Vector3(0, 0, -15), 0.2f).WaitForCompletion();
        yield return go.transform.DOLocalRotate(new Vector3(0, 0, 15), 0.05f).WaitForCompletion();

        SendMsg(new PlayAudioMsg("cup", AudioPlayTag.Once));
        starEffect.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.05f);
        starEffect.GetComponent<ParticleSystem>().Stop();
        yield return go.transform.DOLocalRotate(new Vector3(0, 0, -15), 0.2f).WaitForCompletion();
        yield return go.transform.DOLocalRotate(new Vector3(0, 0, 15), 0.05f).WaitForCompletion();

        SendMsg(new PlayAudioMsg("cup", AudioPlayTag.Once));
        starEffect.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.05f);
        starEffect.GetComponent<ParticleSystem>().Stop();

        yield return go.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).WaitForCompletion();
        #endregion

        // onComplete runs before the drag is re-enabled and BackPosition returns the object.
        onComplete.Invoke();
        ud.enabled = true;
        ud.BackPosition();
        GetComponent<SpriteRenderer>().DOFade(0, 0.4f);

        yield return new WaitForSeconds(0.2f);

        // Raycasts come back 0.2 s after the return starts, and isAction clears last, so the next
        // hover can start a shake.
        ud.GetComponent<Image>().raycastTarget = true;
        isAction = false;
    }
}
