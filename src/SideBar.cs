using UnityEngine;

/// <summary>
/// Collapsible bar at a panel's side (children LeftBar and RightBar); it unfolds with its scale
/// tween and folds by playing the tween back.
/// </summary>
public class SideBar : MonoBehaviour
{
    private TweenScale ExpandTween;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (ExpandTween == null)
        {
            ExpandTween = GetComponent<TweenScale>();
        }
    }

    public void Expand()
    {
        Init();
        ExpandTween.enabled = true;
        ExpandTween.PlayForward();
        // On a disabled panel the expansion restarts from fully collapsed.
        if (!GetComponentInParent<Panel>().IsEnabled)
            ExpandTween.tweenFactor = 0;
    }

    /// <summary>Folds the bar; instant snaps it shut without the tween.</summary>
    public void Close(bool instant = false)
    {
        Init();
        if (instant)
        {
            transform.localScale = ExpandTween.from;
            ExpandTween.tweenFactor = 0;
            ExpandTween.enabled = false;
        }
        else
        {
            ExpandTween.enabled = true;
            if (!GetComponentInParent<Panel>().IsEnabled)
                ExpandTween.tweenFactor = 1;
            ExpandTween.PlayReverse();
        }
    }
}
