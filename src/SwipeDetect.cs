using UnityEngine;

/// <summary>
/// On the customization shop's item view: a quick horizontal swipe switches to the next or the
/// previous category.
/// </summary>
public class SwipeDetect : MonoBehaviour
{
	/// <summary>Shortest swipe, as a share of the screen width.</summary>
	const float minDistance = 0.15f;

	const float maxTime = 0.5f;

	public bool PanelActive;

	private bool swiping;
	private Vector3 startPosition;
	private float startTime;

	public void CancelSwipe()
	{
		swiping = false;
	}

	void Update()
	{
		if (!PanelActive)
		{
			swiping = false;
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			swiping = true;
			startPosition = Input.mousePosition;
			startTime = Time.realtimeSinceStartup;
		}
		else if (swiping && Input.GetMouseButtonUp(0))
		{
			swiping = false;
			Vector3 delta = Input.mousePosition - startPosition;
			if (Time.realtimeSinceStartup - startTime <= maxTime && Mathf.Abs(delta.x) >= minDistance * Screen.width && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				if (delta.x < 0f)
				{
					PanelsController.Instance.Customization.Button_Right();
				}
				else
				{
					PanelsController.Instance.Customization.Button_Left();
				}
			}
		}
	}
}
