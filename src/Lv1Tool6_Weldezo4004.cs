/*
 * Works as a tool that reacts when a dragged UI item hovers over it. It switches its collider off,
 * plays cut effects and shows sprite_2 on the item for 0.2 s before restoring its own sprite.
 * Meanwhile this object jumps 9 units down while spinning, and the method then adds a type 2
 * mission point and invokes onComplete.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class Lv1Tool6_Weldezo4004 : ActionToolCharacter
{
    public Sprite sprite_2;

    public UnityEvent onComplete;

    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);

        StartCoroutine(Action(go));
    }

    IEnumerator Action(GameObject go)
    {

        Image image = go.GetComponent<Image>();
        Sprite ownSprite = image.sprite;
        // Turning the collider off keeps the hover from starting this sequence a second time.
        GetComponent<BoxCollider2D>().enabled = false;
        SendMsg(new PlayAudioMsg("scissors", AudioPlayTag.None, false, 1));
        CommonFunction.SimplePlayParticle("togetherParticle", this.transform.position);
        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None, false, 1));
        image.sprite = sprite_2;
        image.SetNativeSize();
        transform.DOJump(transform.position + new Vector3(0, -9), 2, 1, 1.5f);
        transform.DORotate(new Vector3(0, 0, 360), 2, RotateMode.FastBeyond360);
        yield return new WaitForSeconds(0.2f);
        // The item gets back the sprite it had on entry, and SetNativeSize resizes it to fit that
        // sprite.
        image.sprite = ownSprite;
        image.SetNativeSize();


        SendMsg(new SceneCharacter_AddMissionPointMsg(2, 1));

        onComplete.Invoke();
    }
}
