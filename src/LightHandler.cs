using UnityEngine;

/// <summary>
/// The stage spotlights: they can be moved in front of the scenery and turned on the player.
/// </summary>
public class LightHandler : MonoBehaviour
{
	[SerializeField]
	private Transform[] spotlights = new Transform[0];

	[SerializeField]
	private float frontZ = -1f;

	[SerializeField]
	private float focusTime = 2f;

	private Transform focusTarget;
	private float focusTimer;

	public void MoveSpotlightsToFront()
	{
		foreach (Transform spotlight in spotlights)
		{
			spotlight.position = new Vector3(spotlight.position.x, spotlight.position.y, frontZ);
		}
	}

	public void FocusPlayer()
	{
		if (GameController.Instance != null && GameController.Instance.Player != null)
		{
			focusTarget = GameController.Instance.Player.transform;
			focusTimer = focusTime;
		}
	}

	void Update()
	{
		if (focusTimer <= 0f || focusTarget == null)
		{
			return;
		}
		focusTimer -= Time.deltaTime;
		foreach (Transform spotlight in spotlights)
		{
			// A spotlight shines along its local down axis, so it is turned 90 degrees past the
			// direction to the target.
			Vector3 dir = focusTarget.position - spotlight.position;
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90f;
			spotlight.rotation = Quaternion.Euler(0f, 0f, angle);
		}
	}
}
