// The start: the engine's part for the game's first scene. It places the scene's two objects,
// the one holding MsgCenter (which creates the managers) and ChangeScene, places the ClearScene
// object when the scene "ClearScene" loads (the loading code waits for it), and steps frames
// until HomeScene has loaded and the launch panel has closed.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        SceneManager.sceneContent["ClearScene"] = () => new GameObject("ClearScene").AddComponent<ClearScene>();
        new GameObject("MsgCenter").AddComponent<MsgCenter>();
        new GameObject("ChangeScene").AddComponent<ChangeScene>();

        // Reports what a player would see: the launch panel, its bar, and its closing.
        bool panelOpen = false;
        float shown = -1f;
        bool booted = Host.RunUntil(() =>
        {
            GameObject open = GameObject.Find("LuanchPanel(Clone)");
            if (open != null && !panelOpen) Debug.Log("[start] the launch panel is open");
            if (open == null && panelOpen) Debug.Log("[start] the launch panel has closed");
            panelOpen = open != null;
            Slider bar = open == null ? null : open.transform.Find("ProgressBar").GetComponent<Slider>();
            if (bar != null && bar.value >= shown + 0.1f || bar != null && bar.value == 1f && shown < 1f)
            {
                shown = bar.value;
                Debug.Log(string.Format("[start] loading bar {0:P0}", shown));
            }
            return shown >= 0f && open == null && SceneManager.GetActiveScene().name == "HomeScene";
        }, 60f);
        Debug.Log(booted
            ? string.Format("HomeScene is up after {0:F1} s of game time.", Time.time)
            : "HomeScene did not come up within 60 s of game time.");
        return booted ? 0 : 1;
    }
}
