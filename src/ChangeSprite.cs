/*
 * Start records the SpriteRenderer's original sprite; Change swaps in changeSprite.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour
{
    public Sprite changeSprite;
    private Sprite originalSprite;
    void Start()
    {
        originalSprite = GetComponent<SpriteRenderer>().sprite; 
    } 

    public void Change(){
        GetComponent<SpriteRenderer>().sprite = changeSprite;
    }
}
