/*
 * Tweens a camera between its starting view and a zoomed view centred on lookPoint. Start picks
 * this object's Camera or the main camera and records its position and orthographic size; it also
 * disables Native2DLayerScaler on the object named "Game". Activied and UnActivied flip a flag and
 * each runs one coroutine. That coroutine finishes any running tweens, starts a move tween and a
 * size tween lasting dt seconds, waits for the size tween, then clears both tween references.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraScale : MonoBehaviour
{
    public float orthoSize = 3;
    public float dt = 1;
    private bool isActivie;
    public Transform lookPoint;
    private Camera _camera;
    private Vector3 opos;
    private float oSize;
     void Start(){
        _camera = GetComponent<Camera>();
        if(_camera == null )
            _camera = Camera.main;
        if(lookPoint == null){
            lookPoint = transform;
        }
        var gObj = GameObject.Find("Game");
        if(gObj != null){
            gObj.GetComponent<Native2DLayerScaler>().enabled = false;
        }
        oSize = _camera.orthographicSize;
        opos = _camera.transform.position;
    }
    public void Activied(){
        if(isActivie == false){
            // Stopping the other coroutine mid-wait skips its reference clearing, so its tweens
            // stay referenced and get finished in the next coroutine.
            StopAllCoroutines();
            StartCoroutine(DoAction());
            isActivie = true;
        }
    }
    public void UnActivied(){
        if(isActivie == true){
            StopAllCoroutines();
            StartCoroutine(DoReAction());
            isActivie = false;
        }
    }
    Tweener twMove;
    Tweener twSize;
    IEnumerator DoAction(){
        if(twMove != null){
            // Kill(true) completes the tween before killing it, so the camera snaps to that
            // tween's end value before the new tween starts.
            twMove.Kill(true);
        }
        if(twSize != null){
            twSize.Kill(true);
        }
        var pos = lookPoint.position;
        // The z comes from this object's transform, not from the look point.
        pos.z = transform.position.z;
        twMove = _camera.transform.DOMove(pos,dt);
        twSize = _camera.DOOrthoSize(orthoSize,dt);
        yield return twSize.WaitForCompletion();
        twMove = null;
        twSize = null;
    }
    IEnumerator DoReAction(){
        if(twMove != null){
            twMove.Kill(true);
        }
        if(twSize != null){
            twSize.Kill(true);
        }
        twMove = _camera.transform.DOMove(opos,dt);
        twSize = _camera.DOOrthoSize(oSize,dt);
        yield return twSize.WaitForCompletion();
        twMove = null;
        twSize = null;
    }
}
