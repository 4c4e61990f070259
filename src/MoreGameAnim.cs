/*
 * On a single-pointer press not over UI, it raycasts at the pointer. If this object's collider is
 * hit, it plays the button sound and pulses the scale up by changeScale and back over `during`
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class MoreGameAnim : MonoBehaviour
{
    public float changeScale = 0.07f;

    public float during = 0.4f;

    private float _baseScale = 0;

    private void Update()
    {
        if(Input.touchCount < 2 && Input.GetMouseButtonDown(0) && InputUtil.CheckMouseOnUI() == false)
        {
            //只能改成Hit Everything 才能碰撞到OnClick
            if(IsInputHitMoregame())
            {
                AudioManager.Instance.PlaySoundEffect("sound/button", 1f, 0f);

                // The base scale is captured from x only once, so rapid clicks mid-tween don't
                // compound; for example, 1 peaks at 1.07.
                if (_baseScale == 0)
                    _baseScale = transform.localScale.x;

                DOTween.Kill(transform);
                Sequence sequence = DOTween.Sequence();

                sequence.Append(transform.DOScale(_baseScale * (1+changeScale), during/2));
                // The scale returns to the base on x and y, with z fixed at 1.
                sequence.Append(transform.DOScale(new Vector3(_baseScale,_baseScale,1), during / 2));

                sequence.Play();
            }
        }
    }

    bool IsInputHitMoregame()
    {
        // A zero direction and distance make this a point query at the pointer's world position.
        RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0f, LayerMask.NameToLayer("Everything"));

        foreach (var res in hit)
        {
            if (res && res.collider.gameObject == this.gameObject)
            {
                return true;
            }
        }

        return false;
    }
}
