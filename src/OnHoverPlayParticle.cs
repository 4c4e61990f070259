/*
 * Starts the inherited particles and audio while the pointer hovers over colliders, and stops them
 * on hover-out, pointer release or drag end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class OnHoverPlayParticle : PlayParticle
{
    protected override void OnHover(Collider2D[] col)
    {
        base.OnHover(col);
        Play();
    }

    protected override void OnHoverOut()
    {
        Stop();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        Stop();
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        Stop();
    }
}
