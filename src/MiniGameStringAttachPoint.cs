using UnityEngine;

/// <summary>
/// The end of a guitar string; a broken string hangs from attach.
/// </summary>
public class MiniGameStringAttachPoint : MonoBehaviour
{
	public Transform attach;

	void Awake()
	{
		if (attach == null)
		{
			attach = transform;
		}
	}
}
