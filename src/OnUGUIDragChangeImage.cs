using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// While its tool is dragged, the tool's Image shows dragSprite; the end of the drag brings back
/// the sprite it had.
/// </summary>
public class OnUGUIDragChangeImage : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public Sprite dragSprite;
    private Sprite normalSprite;

    public void OnBeginDrag(PointerEventData eventData)
    {
        Image image = GetComponent<Image>();
        normalSprite = image.sprite;
        image.sprite = dragSprite;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (normalSprite != null)
        {
            GetComponent<Image>().sprite = normalSprite;
        }
    }
}
