/*
 * Turns a Unity AnimationEvent into an EventData and raises onDragonBoneEvent with it, but only
 * when a handler is subscribed. The string parameter is split on '$' into event name, string
 * parameter and sound, while the int and float parameters are copied unchanged.
 */
using UnityEngine;  
using System;
  
namespace Bone2D  
{  
  [System.Serializable]  
  public class EventData  
  {  
    public string eventName;  
    public string stringParam;  
    public int intParam;  
    public float floatParam;  
    public string sound;  
  } 


  /// <summary>  
  ///AnimationEvent
  /// </summary>  
  [DisallowMultipleComponent]  
  public class AnimEvent : MonoBehaviour  
  {  

    public event Action<EventData> onDragonBoneEvent;  
    /// <summary>  
    /// 骨骼动画事件回调  
    /// </summary>  
    /// <param name="evt"></param>  
    public void OnAnimEvent(AnimationEvent evt)  
    {  
      if (onDragonBoneEvent != null)  
      {  
        EventData e = new EventData();  
        if (!string.IsNullOrEmpty(evt.stringParameter) && evt.stringParameter.Length > 0)  
        {  
          // For "hit$heavy$boom", eventName is "hit", stringParam "heavy" and sound "boom"; with
          // no '$', only eventName is set and the other two stay null.
          string[] datas = evt.stringParameter.Split('$');  
          e.eventName = datas[0];  
          if(datas.Length > 1 && !string.IsNullOrEmpty(datas[1])){
            e.stringParam = datas[1];  
          }
          if(datas.Length > 2 && !string.IsNullOrEmpty(datas[2])){
            e.sound = datas[2];  
          }
        }  
        e.intParam = evt.intParameter;  
        e.floatParam = evt.floatParameter;  
        this.onDragonBoneEvent(e);  
      }  
    }  
    

  }  
}  
