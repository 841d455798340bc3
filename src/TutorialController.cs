using UnityEngine;

/// <summary>
/// Says whether the tutorial is running: the tutorial panel shows its hints and throws cost
/// nothing only then. The player's moves tick off the hint they belong to.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    void Awake()
    {
        Instance = this;
    }

    public bool IsActive()
    {
        return GameController.Instance.IsTutorialRun();
    }

    /// <summary>The player did the move of a hint (its text number: 1 jump, 3 gap, 4 double jump).</summary>
    public void StepDone(int step)
    {
        if (IsActive())
        {
            PanelsController.Instance.Tutorial.CheckStep(step);
        }
    }
}
