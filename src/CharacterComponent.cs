/*
 * Publishes its GameObject to CharacterManager under the object's name while it is alive; with
 * duplicate names, the first one keeps the entry.
 */
using UnityEngine;

public class CharacterComponent : MonoBehaviour
{
    private void Awake()
    {
        CharacterManager.Instance.RegistCharacterComponentGameObject(name,gameObject);
    }
    private void OnDestroy()
    {
        CharacterManager.Instance.UnRegistCharacterComponentGameObject(name,gameObject);
    }
}
