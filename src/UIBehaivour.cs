/*
 * Sits on a UI element and makes it reachable by name. In Awake it registers its GameObject with
 * UIManager under its name, which is how PanelBase.GetUIBehaivorByName finds it, and OnDestroy
 * removes that entry. The other methods wrap the Button, Toggle, Slider, Image, CanvasGroup, Text,
 * ScrollRect and Lock components on the same GameObject (or its children), most of them fetching
 * the component again on each call. SetScaleZero and TransformScaleAction share recordScale, so a
 * scale saved before hiding can be animated back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class UIBehaivour : MonoBehaviour
{
    private RectTransform _rectTransform;
    /// <summary>
    /// 图形界面的显示界面
    /// </summary>
    public RectTransform rectTransform
    {
        // The RectTransform is fetched on the first read and cached for later reads.
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    /// <summary>
    /// Starts at (1,1,1); SetScaleZero overwrites it, and TransformScaleAction reads it when
    /// useRecordScale is true.
    /// </summary>
    private Vector3 recordScale = Vector3.one;

    private void Awake()
    {
        // Registration happens in Awake, so an element is findable once its GameObject has awoken,
        // i.e. after it was first active.
        RegistThis();
    }

    /// <summary>
    /// 获取自身的组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetBehaivourComponent<T>()
    {

        return gameObject.GetComponent<T>();

    }
    #region button
    public void AddButtonListener(UnityEngine.Events.UnityAction action)
    {
        // A null action is ignored rather than added.
        if (action == null)
        {
            return;
        }
        Button tmpBtn = transform.GetComponent<Button>();
        tmpBtn.onClick.AddListener(action);
    }

    public void AddButtonListener(UnityEngine.Events.UnityAction<MonoBehaviour> action)
    {
        if (action == null)
        {
            return;
        }
        // Each listener added here calls the action it was added with.
        Button tmpBtn = transform.GetComponent<Button>();
        if (tmpBtn == null)
        {
            Debug.LogWarning(name + " -- Button is null.");
            return;
        }
        // The wrapper lambda is a new delegate, so RemoveButtonListener(UnityAction) cannot remove
        // it; only RemoveButtonListener() clears it.
        tmpBtn.onClick.AddListener(() =>
        {
            action(this);
        });
    }

    public void RemoveButtonListener(UnityEngine.Events.UnityAction action)
    {
        if (action == null)
        {
            return;
        }
        Button tmpBtn = transform.GetComponent<Button>();
        tmpBtn.onClick.RemoveListener(action);

    }
    public void RemoveButtonListener()
    {
        Button tmpBtn = transform.GetComponent<Button>();
        // RemoveAllListeners clears listeners added at runtime; listeners set in the Inspector
        // remain.
        tmpBtn.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 为了母UI的管理获取button的事件
    /// </summary>
    /// <returns></returns>
    public Button.ButtonClickedEvent GetButtomListener_OnClick()
    {
        // Returns the event itself, so a parent can add to it or Invoke it directly.
        Button tmpBtn = transform.GetComponent<Button>();
        return tmpBtn.onClick;
    }

    /// <summary>
    /// 设置button是否可以交控
    /// </summary>
    /// <param name="b"></param>
    public void SetButtonInteractable(bool b)
    {
        Button tmpBtn = transform.GetComponent<Button>();
        tmpBtn.interactable = b;
    }
    public Color GetButtonDisabledColor()
    {
        Button btn = GetComponent<Button>();
        return btn.colors.disabledColor;
    }
    public void AddChildButtonCallBack(UnityEngine.Events.UnityAction cb)
    {
        // GetComponentsInChildren includes this object's own Button and skips inactive children.
        Button[] tmpBtns = GetComponentsInChildren<Button>();
        foreach (var item in tmpBtns)
        {
            item.onClick.AddListener(cb);
        }
    }

    /// <summary>
    /// 添加响应函数
    /// </summary>
    /// <param name="cb"></param>
    public void AddChildButtonCallBack(UnityEngine.Events.UnityAction<MonoBehaviour> cb)
    {
        if (cb == null)
        {
            return;
        }
        // Includes this element itself; each child passes itself to cb when clicked, and children
        // without a Button log a warning and get no listener.
        UIBehaivour[] tmpUis = GetComponentsInChildren<UIBehaivour>();
        foreach (UIBehaivour item in tmpUis)
        {
            item.AddButtonListener(cb);
        }

    }
    #endregion
    #region toggle
    public void AddToggleListener(UnityEngine.Events.UnityAction<bool, MonoBehaviour> action)
    {
        if (action == null)
        {
            return;
        }
        // As with buttons, each wrapper calls the action it was added with.
        Toggle tmpToggle = transform.GetComponent<Toggle>();
        tmpToggle.onValueChanged.AddListener((b) =>
        {
            // The listener receives the new isOn value together with this element.
            action(b, this);
        });
    }
    public void AddToggleListener(UnityEngine.Events.UnityAction<bool> action)
    {
        if (action == null)
        {
            return;
        }
        Toggle tmpToggle = transform.GetComponent<Toggle>();
        // Only listeners added this way can later be removed with RemoveToggleListener(action);
        // the wrapped variant above can only be cleared with RemoveToggleListener().
        tmpToggle.onValueChanged.AddListener(action);
    }

    public void RemoveToggleListener(UnityEngine.Events.UnityAction<bool> action)
    {
        if (action == null)
        {
            return;
        }
        Toggle tmpToggle = transform.GetComponent<Toggle>();
        tmpToggle.onValueChanged.RemoveListener(action);
    }
    public void RemoveToggleListener()
    {
        Toggle tmpToggle = transform.GetComponent<Toggle>();
        tmpToggle.onValueChanged.RemoveAllListeners();
    }
    /// <summary>
    /// 为了管理
    /// </summary>
    /// <param name="isOn"></param>
    public void SetToggleIsOn(bool isOn)
    {
        Toggle tmpToggle = transform.GetComponent<Toggle>();
        // Assigning a different isOn value raises onValueChanged, so toggle listeners run here as
        // well.
        tmpToggle.isOn = isOn;
    }
    #endregion
    #region slider
    public void AddSliderListener(UnityEngine.Events.UnityAction<float, MonoBehaviour> action)
    {
        if (action == null)
        {
            return;
        }
        // As with buttons, each wrapper calls the action it was added with.
        Slider tmpSlider = transform.GetComponent<Slider>();
        tmpSlider.onValueChanged.AddListener((val) =>
        {
            // The listener receives the new slider value together with this element.
            action(val, this);
        });
    }
    public void AddSliderListener(UnityEngine.Events.UnityAction<float> action)
    {
        if (action == null)
        {
            return;
        }
        Slider tmpSlider = transform.GetComponent<Slider>();
        tmpSlider.onValueChanged.AddListener(action);
    }
    #endregion


    public T GetPanel<T>() where T : PanelBase
    {
        // Looks only on this GameObject, not on its parents.
        return GetComponent<T>();
    }





    #region image
    /// <summary>
    /// 设置图片射线检测
    /// </summary>
    /// <param name="raycastTarget"></param>
    public void SetImageRaycastTarget(bool raycastTarget)
    {
        Image tmpImg = GetComponent<Image>();
        tmpImg.raycastTarget = raycastTarget;
    }

    public void SetImageSprite(Sprite sprite)
    {
        Image tmpImg = GetComponent<Image>();
        tmpImg.sprite = sprite;
    }
    public Sprite GetSpriteFormImage()
    {
        return GetComponent<Image>().sprite;
    }

    public void SetImageColor(Color color)
    {
        Image tmpImg = GetComponent<Image>();
        tmpImg.color = color;
    }
    public Color GetImageColor()
    {
        Image tmpImg = GetComponent<Image>();
        return tmpImg.color;
    }
    /// <summary>
    /// 设置子物体的图片射线检测
    /// </summary>
    /// <param name="raycastTarget"></param>
    public void SetChildImageRaycstTarget(bool raycastTarget)
    {
        Image[] tmpImgs = GetComponentsInChildren<Image>();
        foreach (Image item in tmpImgs)
        {
            // Covers this object's own Image and active children only.
            item.raycastTarget = raycastTarget;
        }
    }

    #endregion


    #region Lock

    public void AddLockListener(UnityEngine.Events.UnityAction action)
    {
        if (action == null)
        {
            return;
        }
        // Adds to the onUnlock event of the Lock component on this GameObject.
        transform.GetComponent<Lock>().onUnlock.AddListener(action);
    }

    public void UnLock(UnityEngine.Events.UnityAction onUnlock)
    {
        // Hands onUnlock to the Lock component's OnBtnClickEvent.
        transform.GetComponent<Lock>().OnBtnClickEvent(onUnlock);
    }
    #endregion

    #region 组件类
    /// <summary>
    /// 把CanvasGroup的blocksRaycasts改变
    /// </summary>
    /// <param name="b"></param>
    public void SetCanvasGroupBlockRaycast(bool b)
    {
        CanvasGroup tmpCanvasGroup = transform.GetComponent<CanvasGroup>();
        // Without a CanvasGroup this and SetCanvasGroupAlpha do nothing.
        if (tmpCanvasGroup != null)
        {
            tmpCanvasGroup.blocksRaycasts = b;
        }

    }
    /// <summary>
    /// 获取拦截射线
    /// </summary>
    /// <returns></returns>
    public bool GetBlockRaycast()
    {
        return transform.GetComponent<CanvasGroup>().blocksRaycasts;
    }
    /// <summary>
    /// 获取CanvasGroup
    /// </summary>
    public CanvasGroup GetCanvasGroup()
    {
        return transform.GetComponent<CanvasGroup>();
    }

    public void SetCanvasGroupAlpha(float a)
    {
        CanvasGroup tmpCanvasGroup = transform.GetComponent<CanvasGroup>();
        if (tmpCanvasGroup != null)
        {
            tmpCanvasGroup.alpha = a;
        }
    }

    public Slider GetSlider()
    {
        return transform.GetComponent<Slider>();
    }
    public void SetSliderValue(float value)
    {
        Slider tmpSlider = transform.GetComponent<Slider>();
        tmpSlider.value = value;
    }
    #endregion


    #region RectTransform
    public RectTransform GetRectTransform()
    {
        return GetComponent<RectTransform>();
    }
    #endregion


    #region Text
    public void SetText(string text)
    {
        Text tmpText = GetComponent<Text>();
        tmpText.text = text;
    }
    #endregion

    #region Action

    public void SetScaleZero(bool record = true)
    {
        // With record false the previously saved scale is kept, so it is not lost when the element
        // is already at zero.
        if (record)
            recordScale = transform.localScale;
        transform.localScale = Vector3.zero;
    }


    public IEnumerator TransformScaleAction(float duration, Vector3 scale, bool useRecordScale = true)
    {
        // The target is recordScale whenever useRecordScale is true, and the scale argument is
        // then ignored.
        Vector3 s = scale;
        if (useRecordScale)
        {
            s = recordScale;
        }
        // Overshoots to 120% in the first 30% of the duration and settles in the remaining 70%,
        // e.g. duration 1 with target (1,1,1) reaches 1.2 after 0.3 seconds and 1 after 1 second;
        // the coroutine ends after the overshoot.
        yield return transform.DOScale(s + s * 0.2f, duration * 0.3f).WaitForCompletion();
        transform.DOScale(s, duration * 0.7f);
    }


    public IEnumerator TransformScaleAction(float duration, bool useRecordScale = true)
    {
        // Vector3.one is the target only when useRecordScale is false.
        yield return TransformScaleAction(duration, Vector3.one, useRecordScale);
    }

    #endregion


    #region ScrollView


    public void ChangeContent(RectTransform content)
    {
        // Swaps which RectTransform the ScrollRect scrolls.
        GetComponent<ScrollRect>().content = content;
    }

    #endregion
    #region UGUIDragComplete
    /// <summary>
    /// 拖拽完需要的表现
    /// 暂时只能在正常的画布下面生效，暂时无法在锁下生效
    /// </summary>
    public void UGUIDragCompleteBehaviour()
    {
        //结束拖拽
        SendMessage("OnEndDrag", new PointerEventData(EventSystem.current));
        // A CanvasGroup is added if missing, so blocksRaycasts can be turned off and the element
        // stops receiving pointer events after the drag.
        CanvasGroup cav = GetComponent<CanvasGroup>();
        if (cav == null)
        {
            cav = gameObject.AddComponent<CanvasGroup>();
        }

        cav.blocksRaycasts = false;
        GameObject tickPrefab = GlobalData.GetPerfab("UI/CompleteTick");
        // The tick is created as a child of this element and activated explicitly, whatever the
        // prefab's saved active state is.
        GameObject tick = GameObject.Instantiate(tickPrefab, transform);
        tick.SetActive(true);
        // A tool (ToolBase) on this element counts the completion towards its level's mission.
        SendMessage("ToolIsComplete", SendMessageOptions.DontRequireReceiver);
    }

    #endregion
    public void RegistThis()
    {
        // The key is the GameObject's name; if two elements share a name, only the first is
        // registered.
        UIManager.Instance.RegistGameObject(name, gameObject);
    }

    public void UnRegistThis()
    {
        UIManager.Instance.UnRegistGameObject(name);
    }

    private void OnDestroy()
    {
        // Removal is by name, so destroying any element with a registered name removes that entry,
        // whichever object it points to.
        UnRegistThis();
    }
}
