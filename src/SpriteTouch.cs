using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tap on a sprite: the mouse (or a finger) pressed over this object's collider, found through
/// layerMask, calls onDown; released over it again, onClick. Disabled, it takes no taps.
/// </summary>
public class SpriteTouch : MonoBehaviour
{
    public LayerMask layerMask = -1;
    public UnityEvent onDown;
    public UnityEvent onClick;

    private bool isDown;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isDown = IsTouched();
            if (isDown)
            {
                onDown.Invoke();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (isDown && IsTouched())
            {
                onClick.Invoke();
            }
            isDown = false;
        }
    }

    bool IsTouched()
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        foreach (Collider2D col in Physics2D.OverlapPointAll(world, layerMask))
        {
            if (col.gameObject == gameObject)
            {
                return true;
            }
        }
        return false;
    }
}
