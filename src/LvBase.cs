/*
 * Drives one level as a message receiver: Start registers for five message IDs and builds per-tool
 * mission counters from MissionPoint and the tool callbacks, and ProcessEvent routes init, start,
 * mission-point and scene-change messages to overridable hooks. LvInitMsg must arrive before
 * LvStartMsg, because only InitSceneCharacter builds the character start callbacks that StartScene
 * calls. Each mission-point message updates the counter at toolIndex - 1, fires that tool's
 * callback with its running total, and calls OnAllComplete once every counter has reached its
 * target. Subclasses override the empty virtual hooks to give the level its behaviour, chosen by
 * the character stored under CharacterIndex.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class LvBase : CharacterBase
{
    protected int Lv;

    public bool iSAutoStart;
    //场景姓名可以为空，为空时不发送加载资源的Msg，用于未制作完的情况
    public string sceneName;
    public UnityEvent OnLvStart;

    /// <summary>
    /// Target points per tool; element i is the target for toolIndex i + 1, and the array length
    /// sets how many counters exist, all of which must finish before OnAllComplete runs. As a
    /// public field it is set in the Inspector, which replaces the default of five zeros.
    /// </summary>
    public int[] MissionPoint = new int[5];

    public SceneVideoLock sceneLock;
    public bool showRateUs;

    protected class MissionPointsUint
    {
        /// <summary>
        /// Latches true once the target is reached and is never reset, so later points are ignored.
        /// </summary>
        bool _isComplete;
        public bool isComplete
        {
            get { return _isComplete; }
        }

        //当前任务的进度
        public int currMissionPoint;
        //任务的目标点
        public int targetPoint;

        public MissionPointsUint(int targetPoint)
        {
            this.targetPoint = targetPoint;
        }

        /// <summary>
        /// Returns true only on the call that reaches the target. A target of 0 or less completes on
        /// the first call. Example: with target 3 and one point per call, the third call returns
        /// true and later calls return false.
        /// </summary>
        public bool AddMissionPoint(int point)
        {
            if (_isComplete)
            {
                return false;
            }
            currMissionPoint += point;
            if (targetPoint <= currMissionPoint)
            {
                _isComplete = true;
                return true;
            }
            return false;
        }
    }
    
    MissionPointsUint[] missionPointsUint;
    UnityAction<int>[] CompleteAction;
    UnityAction[] CharacterInitAction;
    UnityAction[] CharacterStartAction;

    #region RegistSelf

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            // OnLvStart listeners and the two audio messages go out before the start coroutine, so
            // audio is initialised before StartScene runs.
            case LvStartMsg.ID:

                if (OnLvStart != null)
                {
                    OnLvStart.Invoke();
                }

                SendMsg(new MsgBase((ushort)AudioEvent.AudioInit));
                SendMsg(new MsgBase((ushort)AudioEvent.AudioStart));
                StartCoroutine(LvStart());

                break;
            case LvInitMsg.ID:
                InitScene();
                break;
            case SceneCharacter_AddMissionPointMsg.ID:
                SceneCharacter_AddMissionPointMsg addPointMsg = tmpMsg as SceneCharacter_AddMissionPointMsg;
                AddMissionPoint(addPointMsg.toolIndex, addPointMsg.completeEffectPopPos, addPointMsg.point);
                break;
            // Messages 15078 and 15079 have no message class here and route to the next- and
            // previous-scene hooks, which do nothing unless a subclass overrides them.
            case 15078:
                ChangeNextScene();
                break;
            case 15079:
                ChangeLastScene();
                break;
            default:
                break;
        }
    }

    protected void Start()
    {
        // Keep this list and the cases in ProcessEvent in step; each case in the switch has its ID
        // listed here.
        msgIDs = new ushort[] {
                LvStartMsg.ID,
                LvInitMsg.ID,
                SceneCharacter_AddMissionPointMsg.ID,
                15078,
                15079

            };
        RegistSelf(this, msgIDs);
        #region 音频配置
        // Runs only while AudioInit reads 0; it turns audio on, marks AudioInit as 1 so later
        // levels skip the block, and sends an unmute message.
        if (GlobalData.GetInt("AudioInit") == 0)
        {
            GlobalData.SetInt("AudioOpen", 1);
            GlobalData.SetInt("AudioInit", 1);
            SendMsg(new SetMuteMsg(false));
        }
        #endregion
        InitMissionPoints();
        InitAction();
    }

    void InitMissionPoints()
    {
        missionPointsUint = new MissionPointsUint[MissionPoint.Length];

        for (int i = 0; i < missionPointsUint.Length; i++)
        {
            missionPointsUint[i] = new MissionPointsUint(MissionPoint[i]);
        }
    }

    void InitAction()
    {
        // Seven callbacks, one per tool, indexed by toolIndex - 1, so toolIndex must lie in 1..7
        // and also within MissionPoint's length.
        CompleteAction = new UnityAction<int>[7];

        CompleteAction[0] = new UnityAction<int>(ToolAction_1);
        CompleteAction[1] = new UnityAction<int>(ToolAction_2);
        CompleteAction[2] = new UnityAction<int>(ToolAction_3);
        CompleteAction[3] = new UnityAction<int>(ToolAction_4);
        CompleteAction[4] = new UnityAction<int>(ToolAction_5);
        CompleteAction[5] = new UnityAction<int>(ToolAction_6);
        CompleteAction[6] = new UnityAction<int>(ToolAction_7);
    }

    /// <summary>
    /// Rebuilt on every call. CharacterStartAction is only filled here, so StartScene needs
    /// InitScene or InitSceneCharacter to have run first; both arrays cover character indices 0 to
    /// 5.
    /// </summary>
    void InitCharacterInitAction()
    {
        CharacterInitAction = new UnityAction[6];

        CharacterInitAction[0] = new UnityAction(CharacterInitAction_0);
        CharacterInitAction[1] = new UnityAction(CharacterInitAction_1);
        CharacterInitAction[2] = new UnityAction(CharacterInitAction_2);
        CharacterInitAction[3] = new UnityAction(CharacterInitAction_3);
        CharacterInitAction[4] = new UnityAction(CharacterInitAction_4);
        CharacterInitAction[5] = new UnityAction(CharacterInitAction_5);

        CharacterStartAction = new UnityAction[6];

        CharacterStartAction[0] = new UnityAction(CharacterStartAction_0);
        CharacterStartAction[1] = new UnityAction(CharacterStartAction_1);
        CharacterStartAction[2] = new UnityAction(CharacterStartAction_2);
        CharacterStartAction[3] = new UnityAction(CharacterStartAction_3);
        CharacterStartAction[4] = new UnityAction(CharacterStartAction_4);
        CharacterStartAction[5] = new UnityAction(CharacterStartAction_5);
    }

    protected int CharacterIndex
    {
        get
        {
            // Read from GlobalData on every access, so a choice stored by SelectPanel is seen
            // without caching; valid values are 0 to 5, the size of both action arrays.
            return GlobalData.GetInt("CharacterIndex");
        }
    }

    #endregion

    #region 关卡流程

    protected virtual IEnumerator LvStart()
    {
        // When a lock is set it is shown, and the coroutine polls every 0.1 s until the lock
        // object is destroyed, since Unity's null comparison turns true for a destroyed object;
        // only then does the scene start.
        if (sceneLock != null)
        {
            sceneLock.gameObject.SetActive(true);

            while (sceneLock != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        //显示场景对象，并通知所有操纵对象可以点击或操作(部分类可能会直接打开加载对象)
        StartScene();

        if (showRateUs)
        {
            PanelBase panel = null;
            // The rate panel opens only when ShowRateUs is 1, and the flag is set to 0 whenever
            // showRateUs is on, so it shows at most once from here.
            if (GlobalData.GetInt("ShowRateUs") == 1)
            {
                PanelBase.OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips);
            }
            GlobalData.SetInt("ShowRateUs", 0);
            while (panel != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    protected virtual void InitScene()
    {
        InitSceneCharacter(CharacterIndex);
    }

    void StartScene()
    {
        CharacterStartAction[CharacterIndex].Invoke();
    }
    #endregion

    protected void InitSceneCharacter(int Index)
    {
        InitCharacterInitAction();
        CharacterInitAction[Index].Invoke();
    }

    //任务流程
    protected virtual void AddMissionPoint(int toolIndex, int point = 1)
    {
        AddMissionPoint(toolIndex, null, point);
    }

    /// <summary>
    /// Order: the counter takes the points; only on the call that reaches its target are the tick
    /// message and OnToolComplete sent; the tool's callback then always gets the running total;
    /// then OnMissionPointAdd; then the all-complete check. Example with MissionPoint {2, 1}:
    /// toolIndex 1 gives ToolAction_1(1), then a tick and ToolAction_1(2); toolIndex 2 then ticks
    /// and triggers OnAllComplete. Once all are done, any further message repeats the callback with
    /// an unchanged total and calls OnAllComplete again.
    /// </summary>
    protected virtual void AddMissionPoint(int toolIndex, Transform popPos, int point = 1)
    {
        // Covers messages handled before Start has built the counters.
        if (missionPointsUint == null)
        {
            Debug.Log("MissionPoint is null!!");
            return;
        }

        // toolIndex is 1-based: toolIndex 1 uses element 0 of both the counters and the callbacks.
        int index = toolIndex - 1;

        if (missionPointsUint[index].AddMissionPoint(point))
        {
            SendMsg(new LeftPanel_AddTickToBtnMsg(toolIndex, popPos));
            OnToolComplete(toolIndex);
        }

        CompleteAction[index].Invoke(missionPointsUint[index].currMissionPoint);

        OnMissionPointAdd(toolIndex);
        if (AllToolIsComplete())
        {
            OnAllComplete();
        }
    }

    //是否所有的点击工具都完成了使命
    bool AllToolIsComplete()
    {
        for (int i = 0; i < missionPointsUint.Length; i++)
        {
            if (!missionPointsUint[i].isComplete)
            {
                return false;
            }
        }
        return true;
    }

    //当其中一个已经点击道具完成目标点时调用
    protected virtual void OnToolComplete(int toolIndex)
    {
        // Default reaction to a tool reaching its target; an override that skips base drops this
        // sound.
        SendMsg(new PlayAudioMsg("particles2", AudioPlayTag.None));
    }

    //当其中一个已经点击道具加1分时调用
    protected virtual void OnMissionPointAdd(int toolIndex)
    {

    }

    //当全部工具使命完成时调用
    protected virtual void OnAllComplete()
    {

    }

    //点击下一场景按钮的事件
    protected virtual void ChangeNextScene()
    {

    }

    //点击返回按钮的事件
    protected virtual void ChangeLastScene()
    {

    }

    #region lvAction
    //当点击道具加分时调用，加至某一分时，调用特定的行为点

    protected virtual void ToolAction_1(int point)
    {

    }

    protected virtual void ToolAction_2(int point)
    {

    }

    protected virtual void ToolAction_3(int point)
    {

    }

    protected virtual void ToolAction_4(int point)
    {

    }

    protected virtual void ToolAction_5(int point)
    {

    }

    protected virtual void ToolAction_6(int point)
    {

    }

    protected virtual void ToolAction_7(int point)
    {

    }

    #endregion
    #region CharacterInit
    protected virtual void CharacterInitAction_0()
    {

    }

    protected virtual void CharacterInitAction_1()
    {

    }

    protected virtual void CharacterInitAction_2()
    {

    }

    protected virtual void CharacterInitAction_3()
    {

    }

    protected virtual void CharacterInitAction_4()
    {

    }

    protected virtual void CharacterInitAction_5()
    {

    }
    #endregion
    #region CharacterStart
    protected virtual void CharacterStartAction_0()
    {

    }

    protected virtual void CharacterStartAction_1()
    {

    }

    protected virtual void CharacterStartAction_2()
    {

    }

    protected virtual void CharacterStartAction_3()
    {

    }

    protected virtual void CharacterStartAction_4()
    {

    }

    protected virtual void CharacterStartAction_5()
    {

    }
    #endregion
    protected virtual IEnumerator PreLoadAssetBundleData()
    {
        yield return 0;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (!string.IsNullOrEmpty(sceneName))
        {
            SendMsg(new HunkAssetRes(true, sceneName, string.Empty, string.Empty, 6002, 6007));
        }
    }
    /// <summary>
    /// Waits 0.4 s, then polls the animator layer every 0.1 s until its current state's
    /// normalizedTime reaches 1 or skipThisAciton is set. Each pass invokes the actions whose key
    /// is below normalizedTime and removes them from the caller's dictionary; with keys 0.3 and 0.8
    /// and the state at 0.5, only the 0.3 action fires. On a skip, every action still in the
    /// dictionary fires. The skip flag is cleared at the end either way.
    /// </summary>
    protected IEnumerator WaitPlayOrSkip(Animator characterAnimator, int animatiorLayer = 0, Dictionary<float, UnityAction> actionDict = null)
    {
        yield return new WaitForSeconds(0.4f);
        AnimatorStateInfo state = characterAnimator.GetCurrentAnimatorStateInfo(animatiorLayer);
        List<float> removeList = new List<float>();
        while (!skipThisAciton && state.normalizedTime < 1)
        {
            state = characterAnimator.GetCurrentAnimatorStateInfo(animatiorLayer);
            if (actionDict != null)
            {
                foreach (KeyValuePair<float, UnityAction> item in actionDict)
                {
                    if (item.Key < state.normalizedTime)
                    {
                        item.Value.Invoke();
                        // Keys are collected and removed after the loop because a Dictionary
                        // cannot be changed while it is being enumerated.
                        removeList.Add(item.Key);
                    }
                }
                foreach (var item in removeList)
                {
                    actionDict.Remove(item);
                }
                removeList.Clear();
            }
            yield return new WaitForSeconds(0.1f);
        }

        if (skipThisAciton && actionDict != null)
        {
            foreach (KeyValuePair<float, UnityAction> item in actionDict)
            {
                item.Value.Invoke();
            }
        }

        skipThisAciton = false;
    }
    /// <summary>
    /// Counts 0.1 per pass instead of measuring real time, and still waits once more after timing
    /// out; dt 0.25 ends after three passes, about 0.3 s. A skip ends it on the next pass but,
    /// unlike the other overload, leaves skipThisAciton set.
    /// </summary>
    protected IEnumerator WaitPlayOrSkip(float dt)
    {
        float timer = 0;
        bool timeOut = false;
        while (!timeOut)
        {
            timer += 0.1f;
            if (timer > dt || skipThisAciton)
            {
                timeOut = true;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// Set true to cut a WaitPlayOrSkip wait short.
    /// </summary>
    protected bool skipThisAciton = false;


    /// <summary>
    /// True while a focus tween runs; a FocusingAction call made meanwhile ends at once without
    /// moving the camera.
    /// </summary>
    bool focusingActionSwitch;
    /// <summary>
    /// Moves the camera in its own plane (its z kept) and tweens its orthographic size together; the
    /// coroutine ends when the size tween completes, and a later focus may then run.
    /// </summary>
    protected IEnumerator FocusingAction(Vector2 worldPos, float size, float duration, Camera _camera = null)
    {
        if (!focusingActionSwitch)
        {
            focusingActionSwitch = true;
            Camera camera = Camera.main;
            if (_camera != null)
            {
                camera = _camera;
            }
            camera.transform.DOMove(new Vector3(worldPos.x, worldPos.y, camera.transform.position.z), duration);
            yield return camera.DOOrthoSize(size, duration).WaitForCompletion();
            focusingActionSwitch = false;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Pressing A reruns init and the start coroutine without the OnLvStart event or the
            // audio messages that LvStartMsg triggers.
            InitScene();
            StartCoroutine(LvStart());
        }
    }
}
