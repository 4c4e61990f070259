/*
 * A component with one public method that only writes a debug log line.
 */
using UnityEngine;

public class OnTouchDoScale : MonoBehaviour
{


    public void TouchTest()
    {
        Debug.Log("1111");
    }
}
