using UnityEngine;

/// <summary>
/// A drop spot of the level 5 puzzle pop-up: its own piece (of the same name) dragged onto this
/// trigger tells the pop-up above it which spot it reached
/// (Lv5Tool1PopPanel_Weldezo4004.OnItemTriggerEnter), and the pop-up turns this trigger off.
/// </summary>
public class Lv5PuzzleTrigger_Weldezo4004 : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        // Only a body makes contact: a piece gets its Rigidbody2D once it can be dragged, while the
        // spots themselves have none. Another piece's contact is not taken.
        if (other.GetComponent<Rigidbody2D>() == null || other.name != name)
        {
            return;
        }
        GetComponentInParent<Lv5Tool1PopPanel_Weldezo4004>().OnItemTriggerEnter((RectTransform)transform);
    }
}
