using UnityEngine;

/// <summary>
/// On each body-part trigger of the player (feet, head, body; children of the player): passes the
/// trigger contacts of its part to the active player control. The player itself carries one too,
/// which keeps the surface the player walks on and ignores the contacts its body parts pass up.
/// </summary>
public class PlayerCollisionResponder : MonoBehaviour
{
	public enum BodyPart
	{
		Feet,
		Head,
		Body
	}

	/// <summary>Tags of the surfaces that count as ground under the feet.</summary>
	static readonly string[] groundTags = { "Obstacle_Walkable", "Obstacle_GuitarNeck", "Obstacle_PianoKeys", "Obstacle_Burger", "Obstacle_Crowd", "CrowdTile" };

	[SerializeField]
	private BodyPart bodyPart = BodyPart.Body;

	public GameObject walkableObject;

	private StateSwitcher stateSwitcher;
	private int groundContacts;
	private bool isBodyPart;

	void Awake()
	{
		stateSwitcher = GetComponentInParent<StateSwitcher>();
		isBodyPart = stateSwitcher != null && stateSwitcher.gameObject != gameObject;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!isBodyPart)
		{
			return;
		}
		PlayerControl control = stateSwitcher.GetCurrentControl();
		if (bodyPart == BodyPart.Feet && IsGround(other))
		{
			groundContacts++;
			control.SetFeetCollision(true);
		}
		control.Collision(other.tag, bodyPart, other);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (!isBodyPart)
		{
			return;
		}
		stateSwitcher.GetCurrentControl().CollisionStay(bodyPart, other);
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (!isBodyPart)
		{
			return;
		}
		PlayerControl control = stateSwitcher.GetCurrentControl();
		if (bodyPart == BodyPart.Feet && IsGround(other))
		{
			groundContacts = Mathf.Max(0, groundContacts - 1);
			control.SetFeetCollision(groundContacts > 0);
		}
		control.CollisionExit(other.tag, bodyPart, other);
	}

	static bool IsGround(Collider2D other)
	{
		foreach (string tag in groundTags)
		{
			if (other.CompareTag(tag))
			{
				return true;
			}
		}
		return false;
	}
}
