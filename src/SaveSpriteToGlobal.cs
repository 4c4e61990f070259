using UnityEngine;

/// <summary>
/// SaveData keeps the sprite that this object's SpriteRenderer shows now in GlobalData, under
/// saveName or, when none is set, the object's name.
/// </summary>
public class SaveSpriteToGlobal : MonoBehaviour
{
    public string saveName;

    public void SaveData()
    {
        GlobalData.SaveSprite(string.IsNullOrEmpty(saveName) ? name : saveName, GetComponent<SpriteRenderer>().sprite);
    }
}
