/*
 * Checks the path from bundle files on disk to sprites and materials. PreloadingData tables map
 * aliases to sprites; LoadAssetBundleToSprite and LoadAssetBundleToMateial swap a bundle texture
 * onto a renderer; the ILoadManager on center reports which bundles are still loaded. The
 * constructor rebuilds the bundle folder before every test, so a file written by one test, such as
 * lv2/glove, never carries over into another. Each test adds components as a scene would, steps
 * frames through Host, and then asserts on what changed.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Bundles are files in the stand-in's plain form under StreamingAssets/IOS, where the loader that
/// AssetManager adds on the phone player reads them: the manifest "IOS", and "lv1/hand", which
/// needs "lv1/common".
/// </summary>
public class AssetTests : GameTest
{
    public AssetTests()
    {
        // xUnit makes a new instance for each test, so deleting first means only the three bundles
        // below exist at the start; AMissingBundleIsNotAnsweredUntilItIsThereAndAskedForAgain
        // relies on lv2/glove being absent.
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        // The manifest lists lv1/common as a dependency of lv1/hand, which is why loading hand is
        // expected to load common as well.
        Bundle("IOS", "AssetBundleManifest AssetBundleManifest", "Dependencies lv1/hand lv1/common");
        Bundle("lv1/common", "Texture2D common 2 2");
        // The texture is 8 by 4 and the sprite is 16 by 16. Because Blank always makes 4 by 4, the
        // tests tell a bundle asset from a blank one by these sizes.
        Bundle("lv1/hand", "Texture2D lv1@hand 8 4", "Sprite icon_a 16 16");
    }

    static string Folder { get { return Path.Combine(Application.streamingAssetsPath, "IOS"); } }

    /// <summary>
    /// A name with a slash, such as lv1/hand, becomes a subfolder, so the directory is created
    /// before the lines are written.
    /// </summary>
    static void Bundle(string name, params string[] lines)
    {
        string file = Path.Combine(Folder, name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, lines);
    }

    static Sprite Blank(string name)
    {
        Texture2D tex = new Texture2D(4, 4) { name = name };
        return Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    ILoadManager Loader { get { return center.GetComponent<ILoadManager>(); } }

    /// <summary>
    /// Adds to the parallel _objectName and _object lists in step, so index i in one list belongs
    /// with index i in the other.
    /// </summary>
    static PreloadingData Table(string sceneName, string bundleName, params (string alias, Sprite sprite)[] entries)
    {
        PreloadingData table = new GameObject("PreloadingData").AddComponent<PreloadingData>();
        table.sceneName = sceneName;
        table.bundleName = bundleName;
        foreach (var e in entries)
        {
            table._objectName.Add(e.alias);
            table._object.Add(e.sprite);
        }
        return table;
    }

    [Fact]
    public void PreloadedSpritesAreFoundByAliasAfterTheAtAcrossTablesUntilClearAll()
    {
        Sprite a = Blank("a"), b = Blank("b");
        // icon_a appears in both tables; the assertion below expects the sprite from the first
        // table, a, rather than the later "other".
        Table("", "", ("icon_a", a));
        Table("", "", ("icon_b", b), ("icon_a", Blank("other")));
        Host.Step();

        // Lookup is expected to use only the part after the @. So "ui@icon_a" finds icon_a, while
        // "icon_b@" leaves an empty alias and finds nothing.
        Assert.Same(a, PreloadingData.GetPreLoadingData_Sprite("ui@icon_a"));
        Assert.Same(b, PreloadingData.GetPreLoadingData_Sprite("icon_b"));
        Assert.Null(PreloadingData.GetPreLoadingData_Sprite("icon_b@"));
        PreloadingData.ClearAll();
        Assert.Null(PreloadingData.GetPreLoadingData_Sprite("icon_a"));
    }

    [Fact]
    public void APreloadingTableTakesItsSpritesFromTheBundleThenReleasesIt()
    {
        Table("lv1", "hand", ("alias_a", Blank("icon_a")));

        // A width of 16 shows that the alias now holds the bundle's icon_a sprite instead of the 4
        // by 4 blank it was registered with.
        Assert.True(Host.RunUntil(() => PreloadingData.GetPreLoadingData_Sprite("alias_a")?.rect.width == 16, 2f));
        Assert.True(Loader.IsLoaded("lv1/common"));
        // Once its sprites have been taken, hand is expected to be unloaded within about two more
        // seconds of running.
        Host.Run(2.1f);
        Assert.False(Loader.IsLoaded("lv1/hand"));
    }

    [Fact]
    public void ABundleTextureReplacesTheSpriteNamedSceneAtBundleAndTheBundleIsReleasedLater()
    {
        SpriteRenderer renderer = new GameObject("Hand").AddComponent<SpriteRenderer>();
        renderer.sprite = Blank("lv1@hand");
        renderer.gameObject.AddComponent<LoadAssetBundleToSprite>();

        // The sprite name lv1@hand is read as scene lv1 and bundle hand. A width of 8 means the
        // bundle texture has replaced the 4 wide blank.
        Assert.True(Host.RunUntil(() => renderer.sprite.texture.width == 8, 2f));
        Assert.Equal(new Rect(0, 0, 8, 4), renderer.sprite.rect);
        Host.Run(10f);
        Assert.False(Loader.IsLoaded("lv1/hand"));
        // The texture must outlive the release of its bundle; a destroyed Unity object converts to
        // false.
        Assert.True(renderer.sprite.texture);
    }

    [Fact]
    public void ABundleTextureGoesOnTheMaterialWhileTheObjectIsEnabled()
    {
        SpriteRenderer renderer = new GameObject("Nail").AddComponent<SpriteRenderer>();
        // The renderer's own texture is kept so the test can check that disabling the object puts
        // it back.
        Texture own = renderer.material.mainTexture = new Texture2D(2, 2);
        renderer.gameObject.AddComponent<LoadAssetBundleToMateial>().DataName = "lv1@hand";

        Assert.True(Host.RunUntil(() => renderer.material.mainTexture != own, 2f));
        Assert.Equal("lv1@hand", renderer.material.mainTexture.name);
        renderer.gameObject.SetActive(false);
        Assert.Same(own, renderer.material.mainTexture);
    }

    [Fact]
    public void AMissingBundleIsNotAnsweredUntilItIsThereAndAskedForAgain()
    {
        SpriteRenderer first = Glove(), second;
        // lv2/glove does not exist yet, so the sprite keeps its 4 wide blank and an error line
        // with that prefix is logged.
        Host.Run(1f);
        Assert.Equal(4, first.sprite.texture.width);
        Assert.Contains(Host.log, l => l.StartsWith("bundle 错误"));

        Bundle("lv2/glove", "Texture2D lv2@glove 6 6");
        second = Glove();
        // The first renderer gets no answer until the bundle exists and a second request is made,
        // so both renderers must reach width 6.
        Assert.True(Host.RunUntil(() => first.sprite.texture.width == 6 && second.sprite.texture.width == 6, 2f));
    }

    static SpriteRenderer Glove()
    {
        SpriteRenderer renderer = new GameObject("Glove").AddComponent<SpriteRenderer>();
        renderer.sprite = Blank("lv2@glove");
        renderer.gameObject.AddComponent<LoadAssetBundleToSprite>();
        return renderer;
    }
}
