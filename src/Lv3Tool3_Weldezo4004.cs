/*
 * When a dragged UI object hovers over this character, OnHover starts a scripted sequence. The
 * sequence ends the drag and fades the wax. It then steps the character's sprite through the
 * preloaded frames "mackintosh_1" to "mackintosh_4" and waits for a tap on the character. After
 * the tap it fades the character out, plays a particle, sends a mission point of (1, 1) and raises
 * onComplete. Jump is separate and bounces the tool in place.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections;

public class Lv3Tool3_Weldezo4004 : ActionToolCharacter
{
    public SpriteRenderer wax;
    public GameObject tool;

    public UnityEvent onComplete;

    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);
        StartCoroutine(_Action(go));
    }

    IEnumerator _Action(GameObject go)
    {
        // The drag on the hovering object is ended by sending it "OnEndDrag" with a fresh event,
        // as if it were released. Its Image then stops taking raycasts.
        go.SendMessage("OnEndDrag", new PointerEventData(EventSystem.current));
        SendMsg(new PlayAudioMsg("BtnSound"));
        go.GetComponent<Image>().raycastTarget = false;

        // This object's own SpriteRenderer receives every frame swap and the final fade. The first
        // frame shows while the wax fades over the same 0.3 s.
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        wax.DOFade(0f, 0.3f);
        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_1");
        yield return new WaitForSeconds(0.3f);

        bool waitingForTap = true;
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_8));

        // The tap is caught by a SpriteTouch added at runtime. Its onDown clears the flag, which is
        // polled every 0.1 s below.
        SpriteTouch st = gameObject.AddComponent<SpriteTouch>();
        st.onDown.AddListener(() =>
        {
            waitingForTap = false;
            
        });
        // 1 << 23 is a mask with only bit 23 set, so the SpriteTouch is given layer 23 alone.
        st.layerMask.value = 1 << 23;

        while (waitingForTap)
        {
            yield return new WaitForSeconds(0.1f);
        }

        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_8));

        SendMsg(new PlayAudioMsg("BtnSound" ));
        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_2");
        yield return new WaitForSeconds(0.3f);
        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_3");
        yield return new WaitForSeconds(0.3f);

        SendMsg(new PlayAudioMsg("14.ouch"));
        SendMsg(new PlayAudioMsg("wax_off"));
        // The character shifts by (1.5, 1) for the last frame. The particle below subtracts the
        // same offset, so it plays at the pre-shift spot.
        transform.position += new Vector3(1.5f, 1f);
        sr.sprite = PreloadingData.GetPreLoadingData_Sprite("mackintosh_4");
        yield return new WaitForSeconds(0.8f);
        // WaitForCompletion holds the shine sound, particle, mission point and onComplete until
        // the 0.4 s fade has finished.
        yield return sr.DOFade(0f, 0.4f).WaitForCompletion();
        SendMsg(new PlayAudioMsg("shine_2"));
        CommonFunction.SimplePlayParticle("togetherParticle", transform.position  - new Vector3(1.5f,1f));

        SendMsg(new SceneCharacter_AddMissionPointMsg(1, 1));
        onComplete.Invoke();
    }

    public void Jump()
    {
        // The jump target is the tool's current position, with power 1, one jump and 0.4 s. The
        // tool rises and lands where it started.
        tool.transform.DOJump(tool.transform.position, 1, 1, 0.4f);
    }
}
