using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Breathing: while enabled, the object grows by rate and shrinks back to its scale, duration
/// seconds each way, again and again. UnActive stops it and puts the scale back.
/// </summary>
public class BreathingScale : MonoBehaviour
{
    public float rate = 0.1f;
    public float duration = 0.6f;

    protected bool isActive;
    private Vector3 srcScale;
    private bool hasSrcScale;

    protected void OnEnable()
    {
        isActive = true;
        StartCoroutine(ScaleAction());
    }

    protected void OnDisable()
    {
        UnActive();
    }

    public void UnActive()
    {
        isActive = false;
        StopAllCoroutines();
        transform.DOKill();
        if (hasSrcScale)
        {
            transform.localScale = srcScale;
        }
    }

    protected IEnumerator ScaleAction()
    {
        if (!hasSrcScale)
        {
            hasSrcScale = true;
            srcScale = transform.localScale;
        }
        while (isActive)
        {
            yield return transform.DOScale(srcScale * (1 + rate), duration).WaitForCompletion();
            yield return transform.DOScale(srcScale, duration).WaitForCompletion();
        }
    }
}
