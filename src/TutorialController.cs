using UnityEngine;

/// <summary>
/// Says whether the tutorial is running: the tutorial panel shows its hints and throws cost
/// nothing only then.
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
}
