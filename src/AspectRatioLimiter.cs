using UnityEngine;

/// <summary>
/// Watches the screen size and tells its panel with an OnScreenResize message when it changes, so
/// the panel can lay itself out again.
/// </summary>
public class AspectRatioLimiter : MonoBehaviour
{
    private int width;
    private int height;

    void Start()
    {
        width = Screen.width;
        height = Screen.height;
    }

    void Update()
    {
        if (Screen.width != width || Screen.height != height)
        {
            width = Screen.width;
            height = Screen.height;
            Panel panel = GetComponentInParent<Panel>();
            if (panel != null)
            {
                panel.gameObject.SendMessage("OnScreenResize", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
