/*
 * Works as a tool that reacts when a dragged UI item hovers over it. It ends that item's drag and
 * makes the item unclickable. It then waits for a tap on this sprite through a temporary
 * SpriteTouch that is removed afterwards. Next it steps through four preloaded frames, shifts
 * itself, fades out, plays a particle, adds a mission point and invokes onComplete.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;

public class Lv1Tool5_Weldezo4004 : ActionToolCharacter
{
    public GameObject uitool;

    public UnityEvent onComplete;

    bool isComplete;

    float dalte = 0.2f;

    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);

        if (!isComplete)
        {
            StartCoroutine(Action(go));
        }
    }

    IEnumerator Action(GameObject go)
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1, null));
        // Sends OnEndDrag with a fresh PointerEventData so the dragged item runs its own end-drag
        // handling as if it had been released.
        go.SendMessage("OnEndDrag", new PointerEventData(EventSystem.current));
        // With raycastTarget off, the item can't be picked up again while the sequence plays.
        go.GetComponent<Image>().raycastTarget = false;

        SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_1");
        yield return new WaitForSeconds(0.3f);
        // Cleared by the onDown listener below; the loop polls it every 0.1 s until the sprite is
        // tapped.
        bool waitingForTap = true;

        SpriteTouch st = this.gameObject.AddComponent<SpriteTouch>();

        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_9));

        st.onDown.AddListener(() =>
        {
            waitingForTap = false;
        });

        // 1 << 12 is the mask for layer 12 (value 4096), so the tap is tested against that layer
        // only.
        st.layerMask.value = 1 << 12;

        while (waitingForTap)
        {
            yield return new WaitForSeconds(0.1f);
        }


        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_9));

        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1, null));
         Destroy(st);

        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_2");
        yield return new WaitForSeconds(0.3f);


        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_3");

        SendMsg(new PlayAudioMsg("wax_off", AudioPlayTag.None, false, 1));

        SendMsg(new PlayAudioMsg("14.ouch", AudioPlayTag.None, false, 1));


        yield return new WaitForSeconds(0.3f);
        // Shifts by (1.7, 1); the particle below subtracts the same offset so it plays where the
        // sprite stood before the shift.
        transform.localPosition += new Vector3(1.7f, 1f);

        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_4");


        yield return new WaitForSeconds(0.8f);

        yield return sr.DOFade(0, 0.4f).WaitForCompletion();

        CommonFunction.SimplePlayParticle("togetherParticle", transform.position-new Vector3(1.7f,1f));

        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None, false, 1, null));

        SendMsg(new SceneCharacter_AddMissionPointMsg(1, 1));

        onComplete.Invoke();
    }

    public void jump()
    {
        // Jumps to its own position, so the UI tool hops in place with height 0.5 over 0.2 s.
        uitool.transform.DOJump(uitool.transform.position, 0.5f, 1, 0.2f);
    }
}
