/*
 * LoadSceneStart adds this component to a loading panel and wires the caller's callbacks together
 * with the panel's handlers. Start then registers the panel and waits for the delay. It can also
 * wait for a network callback. It passes through the "ClearScene" scene and waits for its clear
 * action, then loads the target scene and reports progress. Update counts elapsed time so the
 * panel stays up for at least loadingTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public delegate void LoadStartCB();
/// <summary>
/// The progress value is AsyncOperation.progress while loading, followed by a final call with 1.
/// </summary>
public delegate void LoadingCB(float progress);
public delegate void LoadEndCB();

public class LoadScene : MonoBehaviour
{
    public float tweenTime = .5f;
    
    public float delay = 0f;
    public string nextScene = null;

    /// <summary>
    /// Sets the minimum number of seconds, counted from Start, before endCB fires.
    /// </summary>
    public float loadingTime = 0f;

    public event LoadStartCB startCB;
    public event LoadingCB loadingCB;
    public event LoadEndCB endCB;

    /// <summary>
    /// When true, loading waits until PluginManager reports a network check result.
    /// </summary>
    private bool isCheckNet = false;

    private AsyncOperation m_ao;

    private void Awake()
    {
        
    }

    private bool startTimeCount = false;
    private float timer = 0;
    IEnumerator Start()
    {
        UIManager.Instance.RegisterPanel(gameObject, "UnDestroy");

        Vector3 pos = transform.position;
        pos.z = -1f;
        transform.localPosition = pos;
        transform.localScale = new Vector3(1, 1, 1);
        RectTransform rectt = GetComponent<RectTransform>();
        rectt.sizeDelta = new Vector2(0, 0);
        startTimeCount = true;

        // The wait is 0.4 s longer than delay, so a delay of 1 waits 1.4 s.
        yield return new WaitForSeconds(delay + .4f);

        bool isNet = true;
        if (isCheckNet)
        {
            isNet = false;
            // Any message counts as success, because the callback sets the flag whatever it
            // receives.
            PluginManager.Instance.AddNetworkCheckCallBack((msg) =>
            {
                isNet = true;
            });
        }

        // It polls every 0.1 s, and nothing proceeds until the callback has fired.
        while (isNet == false)
        {
            yield return new WaitForSeconds(.1f);
        }

        if (startCB != null)
        {
            startCB();
        }

        // The intermediate scene replaces the current one before ClearScene's action runs.
        m_ao = SceneManager.LoadSceneAsync("ClearScene");
        while (m_ao != null && m_ao.isDone == false)
        {
            yield return null;
        }

        bool goon = false;
        ClearScene.ClearSceneAction(delegate
        {
            goon = true;
        });

        while (goon == false)
        {
            yield return null;
        }
        
        // With an empty nextScene, the coroutine stops here, and endCB and the self-destroy never
        // run.
        if (string.IsNullOrEmpty(nextScene) == false)
        {
            m_ao = SceneManager.LoadSceneAsync(nextScene);
            while (m_ao != null && m_ao.isDone == false)
            {
                if (loadingCB != null)
                {
                    // The loop exits as soon as isDone is true, so a completion value of 1 is sent
                    // separately below.
                    loadingCB(m_ao.progress);
                }
                yield return null;
            }

            m_ao = null;

            Resources.UnloadUnusedAssets();

            if (loadingCB != null)
            {
                loadingCB(1);
            }
            yield return new WaitForSeconds(.5f);

            // For example, with loadingTime 3 and 2.2 s already elapsed, this waits about 0.8 s
            // more in 0.1 s steps.
            while(timer < loadingTime)
            {
                yield return new WaitForSeconds(.1f);
            }
            if (endCB != null)
            {
                endCB();
            }
            UnityEngine.Resources.UnloadUnusedAssets();
            // Collecting again after finalizers have run reclaims objects their finalizers
            // released.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            // Only this component is destroyed, and the panel GameObject remains.
            Destroy(this);
        }
    }

    void Update()
    {
        if (startTimeCount == true)
        {
            timer += Time.deltaTime;
        }
    }

    public static void LoadSceneStart(string nextScene,string loadPanelName, float delay = 0, float loadingTime = 0, bool checkNet = false, LoadStartCB startCB = null, LoadingCB loadingCB = null, LoadEndCB endCB = null)
    {
        if (string.IsNullOrEmpty(nextScene))
            return;

        if (string.IsNullOrEmpty(loadPanelName))
            return;

        LoadingPanel panel = PanelBase.OpenPanel<LoadingPanel>(loadPanelName, PanelLayer.UnDestroy, delay);

        LoadingPanel _panel = panel.gameObject.GetComponent<LoadingPanel>();

        LoadScene loadScene = panel.gameObject.AddComponent<LoadScene>();
        // The caller's delegate is assigned first and the panel handler appended after it, so
        // caller callbacks run before the panel's.
        loadScene.startCB = startCB;
        loadScene.startCB += _panel.OnLoadStart;
        loadScene.loadingCB = loadingCB;
        loadScene.loadingCB += _panel.OnLoading;
        loadScene.endCB = endCB;
        loadScene.endCB += _panel.OnLoadEnd;
        loadScene.nextScene = nextScene;
        loadScene.delay = delay;
        loadScene.loadingTime = loadingTime;
        loadScene.isCheckNet = checkNet;
    }
}
