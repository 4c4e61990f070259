/*
 * Converts the local-space path points to world space in place, after two end-of-frame waits.
 */
using System.Collections;
using UnityEngine;

public class PathCollect : MonoBehaviour
{
    public Vector3[] path;
    public bool isClosed = false;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        for (int i = 0; i < path.Length; i++)
        {
            path[i] = this.transform.TransformPoint(path[i]);
        }
    }
}
