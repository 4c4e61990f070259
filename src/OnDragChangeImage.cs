/*
 * Swaps this element's Image sprite to changeSprite while it is pressed or dragged, and back to
 * normalSprite on release or drag end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class OnDragChangeImage : UIBase
{
    public Sprite normalSprite;
    public Sprite changeSprite;

    private Image image;

    private void Start()
    {
        image = GetComponent<Image>();
        // Replaces any inspector value with the sprite the Image shows at start, so release
        // restores that look.
        normalSprite = image.sprite;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        ChangeImage_cs();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        ChangeImage_ns();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        ChangeImage_cs();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        ChangeImage_ns();
    }

    void ChangeImage_cs()
    {
        GetComponent<Image>().sprite = changeSprite;
    }

    void ChangeImage_ns()
    {
        GetComponent<Image>().sprite = normalSprite;
    }
}
