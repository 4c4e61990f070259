/*
 * Static helpers: copying a RenderTexture into a Texture2D or sprite, spawning a particle prefab,
 * and a percentage roll. SimplePlayParticle loads "Particle/"+name through GlobalData and
 * instantiates it under a parent, defaulting to the "Game" object. It plays a ParticleSystem if
 * one is present, otherwise a Particle2DSystem, and destroys the instance after ten seconds.
 */
using UnityEngine;

public class CommonFunction
{
    static public Texture2D RenderTextureToTexture2D(RenderTexture rt)
    {
        Texture2D tex = new Texture2D(rt.width, rt.height);
        // ReadPixels reads from the active render texture; rt is left active afterwards.
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        tex.Apply();
        return tex;
    }
    static public GameObject SimplePlayParticle(string name,Transform parent)
    {
        GameObject obj = GlobalData.GetPerfab("Particle/"+name);
        GameObject perfabObj = GameObject.Instantiate(obj,parent);
        ParticleSystem ps = perfabObj.GetComponent<ParticleSystem>();
        if(ps != null)
            ps.Play();
        else
        {
            // Taken when the prefab has no ParticleSystem; the 2D system starts after a 0.1 second
            // delay.
            Particle2DSystem ps2D = perfabObj.GetComponent<Particle2DSystem>();
            ps2D.delayPlay = 0.1f;
            ps2D.Play();
        }
        GameObject.Destroy(perfabObj,10);
        return perfabObj;
    }
    static public GameObject SimplePlayParticle(string name, Vector3 position)
    {
        // Spawned under "Game" first, then moved to the given world position.
        GameObject perfabObj = SimplePlayParticle(name);
        perfabObj.transform.position = position;
        return perfabObj;
    }
    static public GameObject SimplePlayParticle(string name)
    {
        return SimplePlayParticle(name,GameObject.Find("Game").transform);
    }
    static public Sprite TextureCreateSprite(RenderTexture tex)
    {
        // Uses the full texture with a centred pivot.
        return Sprite.Create(RenderTextureToTexture2D(tex),new Rect(Vector2.zero,new Vector2(tex.width,tex.height)),new Vector2(0.5f,0.5f));
    }
    static public bool RandomRangeJudge(Range range,float precent)
    {
        // Integer overload: the roll is 0 to 99. With precent 0.3, rolls 0 to 29 pass, 30 chances
        // in 100. Any precent of 1 or more always passes, and 0 or less never does.
        int rangeRandom = Random.Range(0,100);
        if(precent > (rangeRandom/100f))
            return true;
        return false;
    }
}

public struct Range
{
    public float min;
    public float max;
    public Range(float min,float max)
    {
        this.min = min;this.max = max;
    }
}
