/*
 * Frees memory on request. PreloadingData is cleared, unused assets are unloaded, and after a
 * one-second wait the garbage collector is forced before queued callbacks run. Awake publishes the
 * component as the static instance and OnDestroy clears it. The static ClearSceneAction queues a
 * callback on that instance and starts a pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ClearScene : MonoBehaviour
{
  private static ClearScene instance;
    private UnityAction onComplete;
    void Awake()
    {
      instance = this;
    }
    void ClearData(){
        StartCoroutine(ClearAction());
    }
    /// <summary>
    /// Each call adds onComplete and starts another pass; a pass runs the callbacks added so far
    /// once and forgets them. With no instance, the callback is dropped.
    /// </summary>
    static public void ClearSceneAction(UnityAction onComplete)
    {
      if (instance != null)
      {
          instance.onComplete += onComplete;
          instance.ClearData();
      }
      else
      {
          Debug.Log("add call fail");
      }
    }
    IEnumerator ClearAction(){
        PreloadingData.ClearAll();
        var objs = Resources.FindObjectsOfTypeAll(typeof(Material));
        // Nulling the entries drops this array's references to every loaded material before the
        // unload.
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = null;
        }
        objs = Resources.FindObjectsOfTypeAll(typeof(Texture));
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = null;
        }
        Resources.UnloadUnusedAssets();
        objs = Resources.FindObjectsOfTypeAll(typeof(Texture));
        yield return new WaitForSeconds(1f);
        System.GC.Collect();
        // The second Collect reclaims objects whose finalizers ran during
        // WaitForPendingFinalizers.
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        // The delegate is copied and cleared before invoking, so a callback that calls
        // ClearSceneAction queues for a later pass instead of this one.
        UnityAction callBack = onComplete;
        onComplete = null;
        if (callBack != null)
        {
            callBack();
        }
    }
    void OnDestroy(){
      instance = null;
    }
}
