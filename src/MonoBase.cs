/*
 * Abstract base for message-handling scripts: subclasses implement ProcessEvent, and empty virtual
 * handlers for the EventSystem drag and pointer interfaces let a subclass override only the events
 * it uses. It also offers helpers for fetching or adding a component, delivering a message
 * straight to another object's scripts, spawning a named object with a component, removing itself
 * and making delayed calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public abstract class MonoBase : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// 处理消息
    /// </summary>
    /// <param name="tmpMsg"></param>
    public abstract void ProcessEvent(MsgBase tmpMsg);

    #region   功能函数
    /// <summary>
    ///  获取或添加组件
    ///  如果当前GameObject上面没有T类型的组件 那么进行添加
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>

    protected T GetAndAddComponent<T>() where T : Component
    {
        T compent = GetComponent<T>();

        if (compent == null)
        {
            compent = gameObject.AddComponent<T>();
        }

        return compent;
    }
    /// <summary>
    /// 发消息给另一个挂载同类脚本的gameobject
    /// </summary>
    /// <param name="tmpMsg">消息</param>
    /// <param name="to">那个GameObject</param>
    public void SendMsgTo(MsgBase tmpMsg, MonoBase to)
    {
        if (to != null)
        {
            // Delivery bypasses every manager: each MonoBase component on the target object gets
            // the message, whatever ids it registered.
            MonoBase[] mb = to.gameObject.GetComponents<MonoBase>();

            for (int i = 0; i < mb.Length; i++)
            {
                mb[i].ProcessEvent(tmpMsg);
            }
        }
    }

    public static T CreateSelf<T>(string name) where T : Component
    {
        // The empty template is made on first use, kept in a static field and copied on every
        // call, so the template itself stays in the scene as an extra object.
        if (nullGame == null)
        {
            nullGame = new GameObject();
        }

        GameObject game = Instantiate(nullGame) as GameObject;
        game.name = name;
        return game.AddComponent<T>();
    }
    #endregion

    #region
    public virtual void OnBeginDrag(PointerEventData eventData)
    {

    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {

    }

    public virtual void OnDrag(PointerEventData eventData)
    {

    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {

    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {

    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {

    }
    #endregion

    protected void CheckAndDestroy<T>(T compment)
    {
        // Destroy removes only this script, not its GameObject, and takes effect after the current
        // frame's update, so the caller's code keeps running after this returns.
        if (compment == null)
        {
            Debug.LogWarning("this script's compment is null!! so destroy is script. -- " + name);
            Destroy(this);
        }
    }

    protected virtual void OnDestroy()
    {
    }

    #region 协程


    /// <summary>
    /// 延迟执行一个委托
    /// </summary>
    /// <param name="action">委托函数名字</param>
    /// <param name="dt">n秒之后执行</param>
    /// <returns></returns>
    protected IEnumerator LateCallAction(UnityAction action, float dt)
    {
        // Waits dt seconds of scaled time; run it with StartCoroutine, since calling it directly
        // does nothing.
        yield return new WaitForSeconds(dt);

        if (action != null)
        {
            action.Invoke();
        }
    }
    #endregion
    private static GameObject nullGame;
}
