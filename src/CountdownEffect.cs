using UnityEngine;

/// <summary>
/// The "3, 2, 1" shown before a paused game goes on; each number pops in with its tween.
/// </summary>
public class CountdownEffect : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UITweener numberTween;

    public void Show(int number)
    {
        gameObject.SetActive(true);
        if (label != null)
        {
            label.text = number.ToString();
        }
        if (numberTween != null)
        {
            numberTween.ResetToBeginning();
            numberTween.PlayForward();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
