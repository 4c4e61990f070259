/*
 * Applies the configured sorting layer and order to this object's Renderer once at Start, in edit
 * mode too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ModifySortingOrder : MonoBehaviour
{
    public int sortingOrder = 0;
    public string sortingLayerName = "Default";

    void Start()
    {
        //获取渲染组件
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null)
        {
            //设置渲染次序
            renderer.sortingLayerName = sortingLayerName;
            renderer.sortingOrder = sortingOrder;
        }
    }
}
