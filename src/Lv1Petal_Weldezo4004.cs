using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.Events;

//花瓣

public class Lv1Petal_Weldezo4004 : CharacterBase
{
    public Transform[] patels;

    /// <summary>
    /// Petals start at zero scale so each one can pop in one after another once the basin has
    /// filled.
    /// </summary>
    private void Start()
    {
        foreach (var item in patels)
        {
            item.localScale = Vector3.zero;
        }
    }

    public void BeginAction(UnityAction endCB)
    {
        StartCoroutine(_Action(endCB));
    }

    /// <summary>
    /// Pops each petal in order, 0.2 s apart, then calls endCB 0.2 s after the last one; with no
    /// petals it waits only that final 0.2 s.
    /// </summary>
    IEnumerator _Action(UnityAction endCB)
    {
        foreach (var item in patels)
        {
            SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.None, false, 1, null));
            item.transform.DOScale(1, 0.4f);
            yield return new WaitForSeconds(0.2f);
            // Each petal must carry a Lv1PetalUnit_Weldezo4004, or GetComponent returns null here and
            // the coroutine stops before endCB.
            item.GetComponent<Lv1PetalUnit_Weldezo4004>().BeginAction();
        }
        yield return new WaitForSeconds(0.2f);
        endCB();
    }
}
