/*
 * Checks GlobalData, a static store held by a single component: typed values under string keys,
 * the replace-and-parent rule for saved game objects, clearing, first-access defaults, prefab
 * caching, and a second store that removes itself. Each test steps the host so that destroys take
 * effect before they are checked.
 */
using UnityEngine;
using Xunit;

public class GlobalDataTests : GameTest
{
    [Fact]
    public void StoresIntsStringsColoursSpritesAndObjects()
    {
        GlobalData.SetInt("nailIndex", 3);
        GlobalData.SaveString("name", "Mia");
        GlobalData.SaveColor("skin", Color.red);
        Sprite nail = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        GlobalData.SaveSprite("nail", nail);
        GameObject first = new GameObject("first"), second = new GameObject("second");
        // Saving under the same key twice keeps only the latest: the first object is destroyed and
        // the second ends up under DataManager.Instance.
        GlobalData.SaveGameObject("hand", first);
        GlobalData.SaveGameObject("hand", second);
        // Destroy takes effect after the current frame, so the null checks below need this step.
        Host.Step();

        Assert.Equal(3, GlobalData.GetInt("nailIndex"));
        Assert.Equal("Mia", GlobalData.GetString("name"));
        Assert.Equal(Color.red, GlobalData.GetColor("skin"));
        Assert.Same(nail, GlobalData.GetSprite("nail"));
        Assert.True(first == null);
        Assert.Same(DataManager.Instance.transform, second.transform.parent);

        // ClearGameObject destroys the holders and forgets their names.
        GlobalData.ClearGameObject();
        Host.Step();
        // Clearing drops saved sprites as well as the game objects.
        Assert.Null(GlobalData.GetSprite("nail"));
        Assert.True(second == null);
    }

    [Fact]
    public void FirstAccessRules()
    {
        // An unknown int is stored as 0; an unknown string is "" and nothing is stored.
        Assert.False(GlobalData.HasIntValue("coins"));
        Assert.Equal(0, GlobalData.GetInt("coins"));
        Assert.True(GlobalData.HasIntValue("coins"));
        Assert.Equal(string.Empty, GlobalData.GetString("missing"));
        Assert.Equal(new Color(0, 0, 0, 0), GlobalData.GetColor("missing"));

        // A prefab load is cached: the view once, and a failed load stays null.
        GameObject view = GlobalData.GetPerfab("UI/LoadingPanel");
        Assert.NotNull(view);
        Assert.Same(view, GlobalData.GetPerfab("UI/LoadingPanel"));
        Assert.Null(GlobalData.GetPerfab("UI/NoSuchPanel"));
        Assert.Null(GlobalData.GetPerfab("UI/NoSuchPanel"));
    }

    [Fact]
    public void ASecondStoreRemovesItself()
    {
        // Only the first store survives. The second removes its own object after a step, and the
        // value set in the meantime still reads 2.
        GlobalData second = new GameObject("second").AddComponent<GlobalData>();
        GlobalData.SetInt("level", 2);
        Host.Step();

        Assert.True(second == null);
        Assert.Equal(2, GlobalData.GetInt("level"));
    }
}
