/*
 * Reacts to tool actions by setting a Sprite on a SpriteRenderer and firing onChangeSprite. The
 * target renderer defaults to this object's own renderer. The sprite must be the first action
 * argument.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnActionCallChangeSprite : ActionToolCharacter
{
    public SpriteRenderer targetSpriteRenderer;

    public UnityEvent onChangeSprite;
    private SpriteRenderer TSR
    {
        // Lazily falls back to this object's SpriteRenderer when none is assigned.
        get
        {
            if(targetSpriteRenderer == null)
            {
                targetSpriteRenderer = GetComponent<SpriteRenderer>();
            }
            return targetSpriteRenderer;
        }
    }
    protected override void OnToolActionCall(params object[] objs)
    {
        base.OnToolActionCall(objs);
        if (TSR != null)
        {
            // Expects at least one argument; a first argument that isn't a Sprite leaves the
            // sprite unchanged.
            var sprite = objs[0] as Sprite;
            if (sprite != null)
            {
                ChangeSprite(sprite);
            }
        }
    }
    protected void ChangeSprite(Sprite sp)
    {
        TSR.sprite = sp;
        if (onChangeSprite != null)
        {
            onChangeSprite.Invoke();
        }
    }
}
