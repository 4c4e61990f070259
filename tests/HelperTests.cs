/*
 * Covers the small helpers: a timed particle under the "Game" root, turning a RenderTexture into a
 * sprite, the LocalFloat swing with PathCollect's move of its points into world space, and
 * LvManager's level progress saved in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void SimplePlayParticlePlacesAndPlaysTheParticleUnderGameAndRemovesItAfterTenSeconds()
    {
        // SimplePlayParticle parents the new particle under the object named "Game", so that root
        // is made first.
        new GameObject("Game");
        GameObject particle = CommonFunction.SimplePlayParticle("togetherParticle", new Vector3(1, 2, 0));

        Assert.Equal("Game", particle.transform.parent.name);
        Assert.Equal(new Vector3(1, 2, 0), particle.transform.position);
        Assert.True(particle.GetComponent<ParticleSystem>().isPlaying);
        // At 9.9 seconds the particle still exists; 0.2 seconds more crosses the ten-second mark
        // and it is gone.
        Host.Run(9.9f);
        Assert.True(particle != null);
        Host.Run(0.2f);
        Assert.True(particle == null);
    }

    [Fact]
    public void ARenderTextureBecomesATextureAndASpriteWithItsPixels()
    {
        Texture2D drawn = new Texture2D(4, 2);
        drawn.SetPixel(3, 1, Color.red);
        RenderTexture rt = new RenderTexture(4, 2, 0);
        Graphics.Blit(drawn, rt);

        Sprite sprite = CommonFunction.TextureCreateSprite(rt);

        Assert.Equal(Color.red, sprite.texture.GetPixel(3, 1));
        Assert.Equal(new Rect(0, 0, 4, 2), sprite.rect);
        // A pivot of (2,1) is the middle of the 4 by 2 rect, counted in pixels.
        Assert.Equal(new Vector2(2, 1), sprite.pivot);
    }

    [Fact]
    public void LocalFloatSwingsAroundItsStartAndPathCollectTurnsItsPointsToWorld()
    {
        GameObject floating = new GameObject("Float");
        floating.transform.localPosition = new Vector3(3, 1, 0);
        LocalFloat motion = floating.AddComponent<LocalFloat>();
        motion.perRadian = Mathf.PI;
        motion.radius = 0.5f;
        GameObject route = new GameObject("Path");
        route.transform.position = new Vector3(10, 0, 0);
        PathCollect path = route.AddComponent<PathCollect>();
        path.path = new[] { new Vector3(1, 1, 0) };

        // With radius 0.5 around a start y of 1, one frame lifts y to just under 1.5. Thirty
        // frames bring it to 0.5, the other end of the swing, while x stays at 3.
        Host.Step();
        Assert.InRange(floating.transform.localPosition.y, 1.49f, 1.5f);
        // After the first frame PathCollect still holds the point as local. By the thirtieth frame
        // it is (1,1,0) plus the path's position (10,0,0), that is (11,1,0).
        Assert.Equal(new Vector3(1, 1, 0), path.path[0]);
        Host.Step(29);
        Assert.Equal(0.5f, floating.transform.localPosition.y, 3);
        Assert.Equal(3f, floating.transform.localPosition.x);
        Assert.Equal(new Vector3(11, 1, 0), path.path[0]);
    }

    [Fact]
    public void LevelProgressIsSavedOnlyGrowsAndResets()
    {
        LvManager.ResetLv();
        LvManager.LvComplete(1, 2);
        Assert.True(LvManager.IsNewLv());
        Assert.Equal(2, LvManager.GetCurProgressSceneIndex());
        Assert.Equal(1, LvManager.GetCurSceneIndex());

        // Completing a lower level leaves the saved progress at 2 and makes IsNewLv false, while
        // the current index follows it down to 0.
        LvManager.LvComplete(0, 1);
        Assert.False(LvManager.IsNewLv());
        Assert.Equal(0, LvManager.GetCurSceneIndex());
        Assert.Equal(2, PlayerPrefs.GetInt("ProgressSceneIndex"));
        // GetCurProgressSceneIndex reads PlayerPrefs each time, so a value written there directly
        // is what it returns.
        PlayerPrefs.SetInt("ProgressSceneIndex", 4);
        Assert.Equal(4, LvManager.GetCurProgressSceneIndex());

        LvManager.ResetLv();
        Assert.Equal(0, LvManager.GetCurProgressSceneIndex());
        Assert.Equal(0, PlayerPrefs.GetInt("CurSceneIndex"));
    }
}
