/*
 * Makes a Toggle's highlighted color follow its on or off state. The component removes itself if
 * no Toggle is assigned or found.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSwitchColor : MonoBehaviour
{
    public Toggle toggle;
    public Color onStateColor;
    public Color offStateColor;

	// Use this for initialization
	void Start ()
	{
	    if (toggle == null)
	    {
	        toggle = gameObject.GetComponent<Toggle>();
	    }

	    if (toggle == null)
	    {
            Destroy(this);
	        return;
	    }
        // ColorBlock is a struct, so the copy is changed and then assigned back for the new
        // highlight to apply.
        toggle.onValueChanged.AddListener((bool b) => { if (b) { ColorBlock colors = toggle.colors; colors.highlightedColor = onStateColor; toggle.colors = colors; } else { ColorBlock colors = toggle.colors; colors.highlightedColor = offStateColor; toggle.colors = colors; } });
	}
}
