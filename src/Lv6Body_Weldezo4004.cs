/*
 * Animates two hands rocking back and forth and grows tool1 on each PlayAction call. When tool1's
 * scale reaches 1, onTool1Complete is raised once, and later calls do nothing. The swing direction
 * is one shared field, so both hands rock in step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class Lv6Body_Weldezo4004 : CharacterBase
{
    public UnityEvent onTool1Complete;
    public Transform leftHand;
    public Transform rightHand;


    public Transform tool1;
    bool isComplete = false;

    public float leftRange = 3;
    public float rightRange = 3;


    public float speed = 1;
    /// <summary>
    /// Shared by both hands, so a reversal triggered while updating one hand also applies to the
    /// other.
    /// </summary>
    int dir = 1;

    public float scaleSpeed = 0.01f;
    public void PlayAction()
    {
        if (isComplete) return;
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_1));
        UpdateHand(leftHand, leftRange);
        UpdateHand(rightHand, rightRange);
        UpdateTool1();
    }

    void UpdateHand(Transform hand, float range)
    {
        Vector3 rotation = hand.localRotation.eulerAngles;
        float angle = rotation.z;
        angle += dir * Time.deltaTime * speed;
        // Euler z reads in 0..360. With range 3, a rise to 3.x clamps to 3 and reverses. A fall
        // reads about 356.x, which is set to -3 (the same as 357) and swings back up.
        if(angle > range && angle < range+1)
        {
            dir = -1;
            angle = range;
        }
        else if(angle < 360-range && angle > 359-range)
        {
            dir = 1;
            angle = -range;
        }

        rotation = new Vector3(rotation.x, rotation.y, angle);
        hand.localRotation = Quaternion.Euler(rotation);
    }

    void UpdateTool1()
    {
        Vector3 scale = tool1.localScale;
        float x = scale.x;
        // Each call adds scaleSpeed times Time.timeScale. With 0.01 and time scale 1, growing from
        // 0 reaches 1 after 100 calls.
        x += scaleSpeed * Time.timeScale;
        if(x >= 1)
        {
            x = 1;
            onTool1Complete.Invoke();
            isComplete = true;
        }
        tool1.DOScale(x, 0.1f);
    }

}
