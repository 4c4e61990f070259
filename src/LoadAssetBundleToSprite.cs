/*
 * Replaces a SpriteRenderer's sprite with one loaded from an asset bundle, finding the bundle from
 * the current sprite's texture name.
 */
using UnityEngine;

public class LoadAssetBundleToSprite : PreLoadingAssetBundleDataBase
{
    public SpriteRenderer spriteRenderer;
	
	protected new void Start()
	{
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (spriteRenderer != null)
        {
            base.Start();
        }
	}

    protected override void AutoReadPath()
    {
        // The texture name is read as "scene@bundle", and the whole name becomes DataName.
        var temp = spriteRenderer.sprite.texture.name.Split('@');

        this.SceneName = temp[0];
        this.BundleName = temp[1];
        this.DataName = spriteRenderer.sprite.texture.name;
    }

    //预加载文件完成，相应函数
    protected override void RecvAsset(object[] vals)
    {
        Texture2D t = vals[0] as Texture2D;
        Sprite s = vals[0] as Sprite;
        if (t != null)
        {
            Vector2 size = new Vector2(t.width, t.height);
            // A loaded Texture2D becomes a sprite over its full rectangle with a centred pivot;
            // for example, a 256×128 texture gives Rect(0,0,256,128).
            Sprite newSprite = Sprite.Create(t, new Rect(Vector2.zero, size), new Vector2(0.5f, 0.5f));
            spriteRenderer.sprite = newSprite;
        }
        else if (s != null)
        {
            spriteRenderer.sprite = s;
        }
        else
        {
            Debug.Log(name + " Load Asset is null! -- vals[0] == " + vals[0]);
        }
            
        // Sent whether or not a sprite was applied.
        SendMsg(new MsgBase(3152));
    }
}
