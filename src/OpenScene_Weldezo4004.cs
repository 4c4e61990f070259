/*
 * Runs the level map scene. Awake reads and resets the isOpening flag and reads the saved level
 * values; LvStart plays the intro when flagged, pans the main camera across the map and back,
 * moves it to the next level's marker, plays a particle there and then enables dragging and the
 * level touches. Dragging pans the camera between x 0 and 14.43, and clicking a marker plays its
 * voice line and loads its scene, with beginChange blocking a second load. The home and shop
 * buttons open one panel at a time through bPanel and turn the level touches off until that
 * panel's second callback turns them back on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;

public class OpenScene_Weldezo4004 : LvBase
{
    /// <summary>
    /// The stored flag is reset to 0 in Awake, so the intro plays only on the first load after it
    /// is set to 1.
    /// </summary>
    bool isOpening = false;
    public Bone2D.Armature open_Back;
    public Bone2D.Armature open_Character;
    public OnClickEvent BGSprite;
    public Transform BGTransform;
    public GameObject LvCount;
    public SpriteTouch[] levelTouch;
    public Transform[] psArr;
    /// <summary>
    /// Camera speed in world units per second at a fully horizontal drag.
    /// </summary>
    float moveSpeed = 10f;

    int lastLv, curlv, nextlv;

    /// <summary>
    /// Screen position where the current drag began.
    /// </summary>
    Vector2 point;

    bool isDraging = false;
    bool beginChange = false;
    /// <summary>
    /// While a panel is open here, neither button opens another.
    /// </summary>
    PanelBase bPanel;
    void Awake()
    {
        isOpening = 1 == GlobalData.GetInt("isOpening");
        if (!isOpening)
        {
            Debug.Log("Destroy--Awake");
            Destroy(open_Back.gameObject);
            Destroy(open_Character.gameObject);
        }
        GlobalData.SetInt("isOpening", 0);

        lastLv = GlobalData.GetInt("LastLv");
        curlv = GlobalData.GetInt("CurrLv");
        nextlv = GlobalData.GetInt("NextLv");
        // A stored NextLv of 0 is read as level 1.
        if (nextlv == 0)
        {
            nextlv = 1;
        }
    }
    protected override IEnumerator LvStart()
    {
        yield return base.LvStart();
        Debug.Log("LvStart");
        if (isOpening)
        {
            yield return Opening();
        }
        Debug.Log("OpenEnd");
        yield return new WaitForSeconds(0.4f);
        Camera camera = Camera.main;
        // The camera pans to x = 14.43 and back, 4 s each way, before dragging is enabled.
        yield return camera.transform.DOMoveX(14.43f, 4f).SetEase(Ease.Linear).WaitForCompletion();
        yield return camera.transform.DOMoveX(0f, 4f).SetEase(Ease.Linear).WaitForCompletion();
        float movePosX = 0f;
        if (nextlv != 0)
        {
            // nextlv is 1-based, so level 1 reads levelTouch[0].
            movePosX = levelTouch[nextlv-1].transform.position.x;
        }
        movePosX = movePosX < 0f ? 0f : movePosX;
        movePosX = movePosX > 14.43 ? 14.43f : movePosX;
        // The clamped x also sets the duration, so the full width takes 4 s; e.g. x = 7.215 takes
        // 2 s and x = 0 ends at once.
        yield return camera.transform.DOMoveX(movePosX, movePosX/14.43f*4f).SetEase(Ease.Linear).WaitForCompletion();
        if (nextlv != 0)
        {
            // The particle uses the same 1-based index as the camera target.
            CommonFunction.SimplePlayParticle("togetherParticle", psArr[nextlv-1].position);
            SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.Once));
        }
        else
        {
            CommonFunction.SimplePlayParticle("togetherParticle", psArr[0].position);
            SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.Once));
        }

        // Drag handlers and touches come only after all camera moves, so input cannot fight the
        // pans.
        BGSprite.OnDragBegin_BackMono.AddListener(OnBGDragBegin);
        BGSprite.OnDragEnd_BackMono.AddListener(OnBGDragEnd);
        BGSprite.OnDragEvent.AddListener(OnBgDrag);
        yield return InitTouch();
        ShowArrow();
    }
    IEnumerator Opening()
    {
        //player show;
        Debug.Log("Open");
        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once));
        yield return open_Character.transform.DOLocalMoveX(0f, 1f).SetEase(Ease.OutBack).WaitForCompletion();

        yield return new WaitForSeconds(0.2f);
        open_Character.animator.Play("model");
        float length = 2f;
        AudioCallBack cb = new AudioCallBack();
        // length stays 2 s unless the callback has reported the clip before the WaitForSeconds
        // below is created, since it reads the value once.
        cb.backAudioIndex += (int index, AudioClip clip) => { length = clip.length; };
        SendMsg(new PlayAudioMsg("1 - Hi, I'm Lauren", AudioPlayTag.Once, false, 1f, cb));

        yield return new WaitForSeconds(length);
        open_Character.animator.Play("None");
        open_Back.animator.Play("2");

        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once));
        // The character leaves to local x = 8.5, and both intro armatures are destroyed 0.2 s
        // later.
        yield return open_Character.transform.DOLocalMoveX(8.5f, 1f).SetEase(Ease.InBack).WaitForCompletion();

        yield return new WaitForSeconds(0.2f);
        Destroy(open_Back.gameObject);
        Destroy(open_Character.gameObject);
    }
    IEnumerator InitTouch()
    {
        foreach (SpriteTouch touch in levelTouch)
        {
            touch.enabled=true;
        }
        // Waits one frame before LvStart shows the arrow.
        yield return 0;
    }

    public void OnBGDragBegin(MonoBehaviour mono, PointerEventData data)
    {
        // A second drag start is ignored, so point keeps the first start.
        if (isDraging)
        {
            return;
        }
        isDraging = true;
        point = data.position;
    }

    public void OnBGDragEnd(MonoBehaviour mono, PointerEventData data)
    {
        if (!isDraging)
        {
            return;
        }
        isDraging = false;
    }

    public void OnBgDrag(MonoBehaviour mono, PointerEventData data)
    {
        if (!isDraging)
        {
            return;
        }
        // t is the cosine between the drag and screen right: +1 dragging right, -1 left, 0
        // vertical, so speed does not depend on drag length.
        float t = Vector2.Dot(Vector2.right, (data.position - point).normalized);
        Vector3 pos = Camera.main.transform.localPosition;
        if (pos.x >= 0 && pos.x <= 14.43f)
        {
            // The camera moves against the drag; e.g. t = 1 and deltaTime 0.02 give a step of
            // -0.2, clamped to 0..14.43.
            pos += moveSpeed * Vector3.right * t * Time.deltaTime * -1;
            pos.x = pos.x < 0f ? 0f : pos.x;
            pos.x = pos.x > 14.43f ? 14.43f : pos.x;
            Camera.main.transform.localPosition = pos;
        }
    }

    public void OnCharacterClick(MonoBehaviour mono)
    {
        if (beginChange)
        {
            return;
        }
        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None));
        // Marker names skip one character before their number.
        int index = int.Parse(mono.name.Substring(1));
        
        // Set before loading so later clicks return early.
        beginChange = true;
        // Markers 4 and 5 load Lv5Scene and Lv4Scene; numbers outside 1..6 clear beginChange so
        // another click is taken.
        if (index == 1)
        {
            SendMsg(new PlayAudioMsg("3.Hand Spa", AudioPlayTag.Once));
            LoadScene.LoadSceneStart("Lv1Scene_weldezo4004", "LoadingPanel", 1f, 0f);

        }
        else if (index == 2)
        {
            SendMsg(new PlayAudioMsg("4.Manicure", AudioPlayTag.Once));
            LoadScene.LoadSceneStart("Lv2Scene_weldezo4004", "LoadingPanel", 1f, 0f);
        }
        else if (index == 3)
        {
            SendMsg(new PlayAudioMsg("5.Pedicure", AudioPlayTag.Once));
            LoadScene.LoadSceneStart("Lv3Scene_weldezo4004", "LoadingPanel", 1f, 0f);
        }
        else if (index == 4)
        {
            SendMsg(new PlayAudioMsg("7. Medical Treatment", AudioPlayTag.Once));
            LoadScene.LoadSceneStart("Lv5Scene_weldezo4004", "LoadingPanel", 1f, 0f);
        }
        else if (index == 5)
        {
            SendMsg(new PlayAudioMsg("6.ring design", AudioPlayTag.Once));
            LoadScene.LoadSceneStart("Lv4Scene_weldezo4004", "LoadingPanel", 1f, 0f);
        }
        else if (index == 6)
        {
            SendMsg(new PlayAudioMsg("8. glove design", AudioPlayTag.Once));
            LoadScene.LoadSceneStart("Lv6Scene_weldezo4004", "LoadingPanel", 1f, 0f);
        }
        else
        {
            beginChange = false;
        }
        Debug.Log(mono);
    }

    public void HomeBtnClick()
    {
        // Touches stay off while the panel is open; the first callback loads HomeScene and the
        // second clears bPanel and re-enables the touches.
        if (bPanel == null)
        {
            foreach (SpriteTouch touch in levelTouch)
            {
                touch.enabled = false;
            }
            bPanel = PanelBase.OpenPanel<QuitPanel>("BackHomePanel", PanelLayer.Tips, 0f,
                new UnityAction(() => { 
                    LoadScene.LoadSceneStart("HomeScene", "LoadingPanel", 1f, 0f);
                })
                , new UnityAction(() => {
                    bPanel = null;
                    foreach (SpriteTouch touch in levelTouch)
                    {
                        touch.enabled = true;
                    }
                })
            );
        }
    }
    public void ShopBtnClick()
    {
        // Same as the home button, with an empty first callback.
        if (bPanel == null)
        {
            foreach (SpriteTouch touch in levelTouch)
            {
                touch.enabled = false;
            }
            bPanel = PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips, 0f,
                new UnityAction(() => {  }),
                new UnityAction(() => {
                    bPanel = null;
                    foreach (SpriteTouch touch in levelTouch)
                    {
                        touch.enabled = true;
                    }
                })
            );
        }
    }
    void ShowArrow()
    {
        // nextlv 1 to 6 shows the matching arrow; other values show none.
        if (nextlv == 0)
        {
            return;
        }
        if (nextlv == 1)
        {
            SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_1));
        }
        else if (nextlv == 2)
        {
            SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_2));
        }
        else if (nextlv == 3)
        {
            SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_3));
        }
        else if (nextlv == 4)
        {
            SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_4));
        }
        else if (nextlv == 5)
        {
            SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_5));
        }
        else if (nextlv == 6)
        {
            SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_6));
        }
    }
}
