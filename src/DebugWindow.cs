using UnityEngine;

/// <summary>
/// On-screen window for testers; it is shown in development builds only.
/// </summary>
public class DebugWindow : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(Debug.isDebugBuild);
    }
}
