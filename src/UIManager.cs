/*
 * Builds and tracks the UI roots of a scene and routes UI messages. Awake publishes the instance,
 * finds or creates the "Canvas" and "EventSystem" objects, and makes sure the canvas has "Tips"
 * and "Front" layer children with CanvasGroups. It then builds a separate canvas that survives
 * scene loads and stores it as the "UnDestroy" layer. A name-to-GameObject registry, filled by
 * UIBehaivour, serves lookups, and RegisterPanel parents panels under their layer. ReBind repeats
 * the canvas, EventSystem and layer lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIManager : ManagerBase
{
    /// <summary>
    /// Null until some UIManager has run Awake; each Awake overwrites it.
    /// </summary>
    private static UIManager instance = null;
    public static UIManager Instance
    {
        get
        {
            return instance;
        }
    }

    private GameObject canvas;
    private GameObject unDestoryCanvas;
    private GameObject eventSystem;

    public GameObject Canvas
    {
        get
        {
            return canvas;
        }
    }

    private Dictionary<string, GameObject> layers;
    private Dictionary<string, PanelBase> panels;
    /// <summary>
    /// 记录场景中所有的UI元素，以字符串作为Key,name为键，GameObject为obj通过Awake或者Start中注册
    /// </summary>
    private Dictionary<string, GameObject> sonMemebers = new Dictionary<string, GameObject>();

    private void Awake()
    {
        // The dictionary must exist before InitUIManager, because CheckLayer writes into it.
        layers = new Dictionary<string, GameObject>();
        instance = this;
        // At this point unDestoryCanvas is still null, so the camera refresh inside InitUIManager
        // only takes effect on later ReBind calls.
        InitUIManager();
        InitUnDestoryCanvas();
    }

    private void InitUnDestoryCanvas()
    {
        unDestoryCanvas = new GameObject("[UnDestroyCanvas]");
        unDestoryCanvas.AddComponent<RectTransform>();
        Canvas tmpCanvas = unDestoryCanvas.AddComponent<Canvas>();
        unDestoryCanvas.AddComponent<CanvasGroup>();
        unDestoryCanvas.AddComponent<CanvasScaler>();
        unDestoryCanvas.AddComponent<GraphicRaycaster>();
        // The CanvasScaler added above is configured.
        CanvasScaler tmpScaler = unDestoryCanvas.GetComponent<CanvasScaler>();
        tmpScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // With matchWidthOrHeight 1 the scale follows height alone, e.g. a 2728-pixel-high screen
        // gives a scale factor of 2 whatever its width.
        tmpScaler.referenceResolution = new Vector2(764, 1364);
        tmpScaler.matchWidthOrHeight = 1f;
        tmpCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        tmpCanvas.worldCamera = Camera.main;
        // Camera.main is captured once here; InitUIManager reassigns it on ReBind.
        tmpCanvas.sortingOrder = 10;
        tmpCanvas.sortingLayerName = "Loading";
        DontDestroyOnLoad(unDestoryCanvas);
        // Stored under "UnDestroy", so a PanelLayer with that name places panels on the persistent
        // canvas.
        layers.Add("UnDestroy",unDestoryCanvas);
    }

    /// <summary>
    /// 查找并初始化canvas
    /// EventSystem
    /// 以及层级
    /// </summary>
    private void InitUIManager()
    {
        CheckCanvas();
        CheckEventSystem();
        CheckLayers();
        if (unDestoryCanvas != null)
        {
            unDestoryCanvas.GetComponent<Canvas>().worldCamera = Camera.main;
        }
    }

    private void CheckCanvas()
    {
        // GameObject.Find only finds active objects; the canvas created when none is found uses
        // Camera.main and a CanvasScaler with default settings.
        canvas = GameObject.Find("Canvas");
        if (canvas == null)
        {
            canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            Canvas tmpCanvas = canvas.AddComponent<Canvas>();
            tmpCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            tmpCanvas.worldCamera = Camera.main;
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<GraphicRaycaster>();
        }
    }

    private void CheckEventSystem()
    {
        // Same find-or-create rule, with a StandaloneInputModule so that input reaches the UI.
        eventSystem = GameObject.Find("EventSystem");
        if (eventSystem == null)
        {
            eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();
        }
    }

    private void CheckLayers()
    {
        // Layers are looked for under the current canvas, so after ReBind they point to the new
        // scene's objects.
        Transform root = canvas.transform;
        CheckLayer("Tips", root);
        CheckLayer("Front", root);
    }

    private void CheckLayer(string name, Transform root)
    {
        // Transform.Find with a plain name only searches direct children of the canvas.
        Transform tmp = root.Find(name);
        GameObject tmpObj = null;
        if (tmp == null)
        {
            tmpObj = new GameObject(name);
            tmpObj.transform.SetParent(root);

            RectTransform tmpRt = tmpObj.AddComponent<RectTransform>();
            if (tmpRt == null)
            {
                tmpRt = tmpObj.GetComponent<RectTransform>();
            }
            // Anchors from (0,0) to (1,1) stretch a new layer over its parent canvas.
            tmpRt.anchorMax = new Vector2(1f, 1f);
            tmpRt.anchorMin = new Vector2(0f, 0f);
            tmpRt.localScale = new Vector3(1f, 1f, 1f);
            tmpRt.position = canvas.transform.position;
            tmpRt.sizeDelta = canvas.GetComponent<RectTransform>().sizeDelta;
        }
        else
        {
            tmpObj = tmp.gameObject;
        }

        // Every layer gets a CanvasGroup, so GetCanvasGroup can return one for any stored layer.
        CanvasGroup tmpCanvasGroup = tmpObj.GetComponent<CanvasGroup>();
        if (tmpCanvasGroup == null)
        {
            tmpObj.AddComponent<CanvasGroup>();
        }

        // An existing key is overwritten, so repeated calls replace stale entries instead of
        // throwing on a duplicate key.
        if (!layers.ContainsKey(name))
        {
            layers.Add(name, tmpObj);
        }
        else
        {
            layers[name] = tmpObj;
        }
    }
    /// <summary>
    /// 利用layerName获取对应层级的CanvasGroup
    /// </summary>
    /// <param name="layerName"></param>
    /// <returns></returns>
    public CanvasGroup GetCanvasGroup(string layerName)
    {
        // Unknown layer names give null.
        if (layers.ContainsKey(layerName))
        {
            return layers[layerName].GetComponent<CanvasGroup>();
        }
        return null;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="msg"></param>
    public void SendMsg(MsgBase msg)
    {
        // Messages whose GetManager is ManagerID.UImanager are handled by this manager; all others
        // go to MsgCenter, and are dropped with a log when there is no MsgCenter instance.
        if (msg.GetManager() == ManagerID.UImanager)
        {
            ProcessEvent(msg);
        }
        else
        {
            if (MsgCenter.Instance == null)
            {
                Debug.Log("[MsgCenter] is null!!!");
                return;
            }
            MsgCenter.Instance.SendToMsg(msg);
        }

    }
    /// <summary>
    /// 获取对应的GameObject
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject GetGameObject(string name)
    {
        if (sonMemebers.ContainsKey(name))
        {
            // Unregistered names give null.
            return sonMemebers[name];
        }
        return null;
    }
    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="name"></param>
    /// <param name="obj"></param>
    public void RegistGameObject(string name, GameObject obj)
    {
        // The first registration for a name wins; later ones with the same name are ignored.
        if (!sonMemebers.ContainsKey(name))
        {
            sonMemebers.Add(name, obj);
        }
    }
    /// <summary>
    /// 解除注册
    /// </summary>
    /// <param name="name"></param>
    public void UnRegistGameObject(string name)
    {
        if (sonMemebers.ContainsKey(name))
        {
            sonMemebers.Remove(name);
        }
    }



    /// <summary>
    /// The layer comes from PanelLayer.ToString(); names without an entry (anything other than
    /// "Tips", "Front" or "UnDestroy") fall back to the canvas root.
    /// </summary>
    public void RegisterPanel(GameObject go, string layer)
    {
        if (layers.ContainsKey(layer))
        {
            // Passing false keeps the prefab's local position and scale under the layer, whereas
            // the canvas fallback below keeps world position.
            go.transform.SetParent(layers[layer].transform, false);
        }
        else
        {
            go.transform.SetParent(Canvas.transform);
        }
    }





    public override void ReBind()
    {
        // After the base rebind, the canvas, EventSystem and layers are looked up again and the
        // persistent canvas gets the current Camera.main.
        base.ReBind();
        InitUIManager();
    }
}
