/*
 * Plays every DOTweenAnimation component on this GameObject when BeginAction is called; the
 * components are collected once in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class Lv1PetalUnit_Weldezo4004 : MonoBehaviour
{
    private DOTweenAnimation[] tweenAnimation;

    private void Awake()
    {
        tweenAnimation = transform.GetComponents<DOTweenAnimation>();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void BeginAction()
    {
        // Only components present when Awake ran are in the array, so tweens added later are not
        // played.
        foreach (var item in tweenAnimation)
        {
            item.DOPlay();
        }
    }
}
