// A plain stand-in for Unity's UI module, so that the game's scripts run here: nothing is drawn.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Slider : Component
{
    public float value;
}

public class Image : Component
{
    public float fillAmount = 1;
}

public class Button : Component
{
    public bool interactable = true;
}
