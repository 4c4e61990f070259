/*
 * Moves the object back and forth along X or Y around its starting local position using a cosine.
 * The phase advances every frame, and isInverse flips the direction. isLocal moves along the
 * object's own up or right vector instead of a single coordinate.
 */
using UnityEngine;

public class LocalFloat : MonoBehaviour
{
    public enum Aixs{
        X,Y
    }
    public Aixs aixs = Aixs.Y;
    public bool isInverse;
    private int inverse = 1;
    public float perRadian = 0.03f;
    float radian;
    public float radius = 0.8f;
    public bool isLocal;
    Vector3 oldPos;
    protected void Start()
    {
        oldPos = transform.localPosition;
        if(isInverse){
            inverse = -1;
        }
    }
    protected void Update()
    {
        Floating();
    }
    void Floating()
    {
        // perRadian is radians per second; at 0.03, one full cycle of 2π takes about 209 seconds.
        radian += perRadian * Time.deltaTime;
        // dy ranges over ±radius. The phase starts at 0, where cos is 1, so the object starts
        // offset by radius.
        float dy = Mathf.Cos(radian) * radius;
        var vec = transform.localPosition;
        if(aixs == Aixs.Y){
            if(!isLocal)
                vec.y = oldPos.y + dy * inverse;
            else
                vec = oldPos + transform.up * dy * inverse;
        }else{
            if(!isLocal)
                vec.x = oldPos.x + dy * inverse;
            else
                vec = oldPos + transform.right * dy * inverse;
        }
        transform.localPosition = vec;
    }
}
