/*
 * Puts a texture loaded from an asset bundle onto a material property. It keeps both the previous
 * and the loaded texture, so the swap follows the object's enabled state. RecvAsset receives the
 * asset, and LateChange applies it 0.1 s later and sends message 3152. OnDisable puts the old
 * texture back and OnEnable reapplies the loaded one.
 */
using UnityEngine;
using System.Collections;

public class LoadAssetBundleToMateial : PreLoadingAssetBundleDataBase
{
    public Material targetMateial;

    Texture srcTex;
    Texture dstTex;
    public bool showDebugInfo;

    public string textureNameOnMateial = "_MainTex";
    bool ownMateial;

    protected new void Start()
    {
        if (targetMateial == null)
        {
            // Renderer.material yields a per-renderer instance, so the shared material asset is
            // left unchanged; the instance is destroyed with this component.
            targetMateial = GetComponent<Renderer>().material;
            ownMateial = true;
        }
        if (targetMateial != null)
        {
            base.Start();
        }
    }

    protected override void AutoReadPath()
    {
        // DataName must hold a '@': "Home@bg" gives SceneName "Home" and BundleName "bg", and a
        // name without one makes fullPath[1] throw.
        string[] fullPath = DataName.Split('@');

        SceneName = fullPath[0];
        BundleName = fullPath[1];
    }

    //预加载文件完成，相应函数
    protected override void RecvAsset(object[] vals)
    {
        base.RecvAsset(vals);

        Texture newTexture = vals[0] as Texture;
        if (newTexture == null)
        {
            if (showDebugInfo) Debug.Log(name + " Texture is null!! type is ---" + vals[0]);
            return;
        }

        StartCoroutine(LateChange(0.1f, newTexture));
    }

    protected virtual IEnumerator LateChange(float dt, Texture tex )
	{
		yield return new WaitForSeconds(dt);

        if (showDebugInfo) Debug.Log(srcTex + " - " + targetMateial);
        srcTex = targetMateial.GetTexture(textureNameOnMateial);
        targetMateial.SetTexture(textureNameOnMateial, tex);
		dstTex = tex;
		
		SendMsg(new MsgBase(3152));
	}
	
	void OnDisable()
	{
		// Before LateChange has run, srcTex is null, so nothing is written.
		if(targetMateial && srcTex) targetMateial.SetTexture(textureNameOnMateial, srcTex);	
	}
	
	void OnEnable()
	{
		if(targetMateial && dstTex) targetMateial.SetTexture(textureNameOnMateial, dstTex);
	}
	
	void OnDestroy()
	{ 
		// Only the instance taken in Start is destroyed; a material assigned in the inspector is
		// left alone.
		if(ownMateial) Destroy(targetMateial);
		if(targetMateial && srcTex)
		{
			targetMateial = null;
			srcTex = null;  
		}
	}
}
