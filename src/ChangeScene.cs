/*
 * Boot step that loads HomeScene with LuanchPanel. In debugMode it first sets or clears the saved
 * store state and loads at once; otherwise it waits 0.1 s and loads with other arguments.
 */
using UnityEngine;
using System.Collections;

public class ChangeScene : MonoBehaviour
{
    public bool debugMode = false;
    //debug
    public bool NoAdsAndALL = false;

    void Start()
    {

        if (debugMode)
        {
            if (NoAdsAndALL)
                LockManager.SaveLockState(StorePanelState.Full);
            else
                LockManager.ResetLockState();
            LoadScene.LoadSceneStart("HomeScene", "LuanchPanel", 0, 0, false);
        }
        else
            StartCoroutine(BeginLoad());
    }

    IEnumerator BeginLoad()
    {
		yield return new WaitForSeconds(0.1f);
		LoadScene.LoadSceneStart("HomeScene", "LuanchPanel", 0, 4.5f, true);
    }
}
