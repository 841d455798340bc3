using UnityEngine;

/// <summary>
/// Base of the player controls: holds the player's components and state, moves the player's
/// kinematic body, keeps the player at its default x, lets a dead player fall off screen and
/// brings the player back after a revive.
/// Init runs at the start and at every restart of a run; the physics helpers work on the
/// player's Rigidbody2D.
/// </summary>
public abstract class PlayerControl : MonoBehaviour
{
	static float defaultPositionX;

	public bool playerDead;

	protected bool isInvincible;
	protected bool feetCollision;
	protected bool activeCollision;
	protected bool forceToDefaultPos;
	protected bool fallDown;
	protected float forceSpeedX;
	protected float reanimateTimer;

	protected ScrollController sController;
	protected StateSwitcher stateSwitcher;
	protected Transform myTransform;
	protected Rigidbody2D myRigidbody2D;
	protected Camera myCamera;
	protected Transform myCameraTransform;
	protected Collider2D myCollider;

	[SerializeField]
	protected Animator animator;

	/// <summary>The stars that circle the head after a head bump.</summary>
	[SerializeField]
	protected Animator starAnimator;

	/// <summary>Every layer but the player, the crowd and the background ones.</summary>
	protected int LAYERMASK_BODY;

	private float startY;
	private bool freezeX;
	private bool freezeY;

	/// <summary>Left, right, top and bottom offsets of the screen limits.</summary>
	private Vector4 limitOffset;

	public static float GetDefaultPositionX()
	{
		return defaultPositionX;
	}

	protected virtual void Awake()
	{
		myTransform = transform;
		stateSwitcher = GetComponent<StateSwitcher>();
		myRigidbody2D = GetComponent<Rigidbody2D>();
		myCollider = GetComponent<Collider2D>();
		myCamera = Camera.main;
		if (myCamera != null)
		{
			myCameraTransform = myCamera.transform;
		}
		if (animator == null || starAnimator == null)
		{
			foreach (Animator a in GetComponentsInChildren<Animator>(true))
			{
				if (a.name.Contains("Star"))
				{
					if (starAnimator == null) starAnimator = a;
				}
				else if (animator == null)
				{
					animator = a;
				}
			}
		}
		LAYERMASK_BODY = ~(LayerBit("Player") | LayerBit("Crowd") | LayerBit("Misc") | LayerBit("CrowdWave"));
		defaultPositionX = myTransform.position.x;
		startY = myTransform.position.y;
	}

	void Start()
	{
		Init();
	}

	/// <summary>Starts a new run without reloading the scene.</summary>
	public void Restart()
	{
		Cleanup();
		Init();
	}

	protected virtual void Init()
	{
		playerDead = false;
		isInvincible = false;
		fallDown = false;
		reanimateTimer = 0f;
		freezeX = false;
		freezeY = false;
		myTransform.position = new Vector3(defaultPositionX, startY, myTransform.position.z);
	}

	protected virtual void Cleanup()
	{
		StopAllCoroutines();
		CancelInvoke();
		SetVelocity(Vector2.zero);
	}

	protected virtual void Update()
	{
		if (reanimateTimer > 0f)
		{
			reanimateTimer -= Time.deltaTime;
			if (reanimateTimer <= 0f)
			{
				reanimateTimer = 0f;
				Revive();
			}
		}
	}

	protected virtual void FixedUpdate()
	{
		if (forceToDefaultPos)
		{
			// At the full force speed of 50 the player closes a gap of one unit at 5 units per
			// second.
			float dx = defaultPositionX - myTransform.position.x;
			SetVelocityX(Mathf.Clamp(dx * forceSpeedX * 0.1f, -forceSpeedX, forceSpeedX));
		}
		if (freezeX)
		{
			SetVelocityX(0f);
		}
		if (freezeY)
		{
			SetVelocityY(0f);
		}
		Move();

		if (fallDown)
		{
			// A falling dead player drops through everything and stops once below the screen.
			if (activeCollision)
			{
				activeCollision = false;
				if (myCollider != null) myCollider.enabled = false;
			}
			if (myCameraTransform != null && myTransform.position.y < myCameraTransform.position.y - myCamera.orthographicSize - 2f)
			{
				FreezeVelocity(true, true);
			}
		}
		else if (!playerDead && myCamera != null)
		{
			ClampToScreen();
		}
	}

	/// <summary>
	/// The body is kinematic (Init), so the control moves it: feet on the ground hold it up, else it
	/// falls with gravity; a falling dead player drops through everything.
	/// </summary>
	void Move()
	{
		Vector2 v = GetVelocity();
		if (feetCollision && !fallDown && v.y <= 0f)
		{
			v.y = 0f;
		}
		else if (!freezeY)
		{
			v.y += Physics2D.gravity.y * GetGravityScale() * Time.fixedDeltaTime;
		}
		SetVelocity(v);
		myTransform.position += (Vector3)(v * Time.fixedDeltaTime);
	}

	/// <summary>Keeps the player below the top and left of the right screen edge.</summary>
	void ClampToScreen()
	{
		Vector3 pos = myTransform.position;
		float top = myCameraTransform.position.y + myCamera.orthographicSize + limitOffset.z;
		float right = (sController != null ? sController.GetGameOffset() : 0f) + ScreenInfo.cameraRight + limitOffset.y;
		if (pos.y > top)
		{
			pos.y = top;
			if (GetVelocity().y > 0f) SetVelocityY(0f);
		}
		if (pos.x > right)
		{
			pos.x = right;
		}
		myTransform.position = pos;
	}

	void Revive()
	{
		playerDead = false;
		fallDown = false;
		forceToDefaultPos = true;
		FreezeVelocity(false, false);
		SetVelocity(Vector2.zero);
		EnableCollision();
		animator.SetBool("BoolIsDead", false);
		myTransform.position = new Vector3(defaultPositionX, Mathf.Max(myTransform.position.y, startY), myTransform.position.z);
	}

	/// <summary>Brings a living player below the crowd's height back up onto the crowd; a dead one drops through.</summary>
	public void BackOnCrowd()
	{
		if (playerDead || myTransform.position.y >= startY)
		{
			return;
		}
		myTransform.position = new Vector3(myTransform.position.x, startY, myTransform.position.z);
		SetVelocityY(0f);
	}

	public abstract void Crash(string tag, Collider2D other = null, bool ignorePlayerDead = false, bool manualGameAbort = false);

	public abstract void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Feet, Collider2D other = null);

	public abstract void CollisionStay(PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Feet, Collider2D other = null);

	public abstract void CollisionExit(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Feet, Collider2D other = null);

	/// <summary>Told by the feet's collision responder whether the feet stand on something.</summary>
	public void SetFeetCollision(bool touching)
	{
		feetCollision = touching;
	}

	protected Vector2 GetVelocity()
	{
		return myRigidbody2D.velocity;
	}

	protected void SetVelocity(Vector2 v)
	{
		myRigidbody2D.velocity = v;
	}

	protected void SetVelocityX(float x)
	{
		myRigidbody2D.velocity = new Vector2(x, myRigidbody2D.velocity.y);
	}

	protected void SetVelocityY(float y)
	{
		myRigidbody2D.velocity = new Vector2(myRigidbody2D.velocity.x, y);
	}

	protected void SetGravityScale(float s)
	{
		myRigidbody2D.gravityScale = s;
	}

	protected float GetGravityScale()
	{
		return myRigidbody2D.gravityScale;
	}

	/// <summary>Holds the velocity at zero on the frozen axes until unfrozen.</summary>
	protected void FreezeVelocity(bool freezeX, bool freezeY)
	{
		this.freezeX = freezeX;
		this.freezeY = freezeY;
		if (freezeX) SetVelocityX(0f);
		if (freezeY) SetVelocityY(0f);
	}

	protected void EnableCollision()
	{
		activeCollision = true;
		if (myCollider != null)
		{
			myCollider.enabled = true;
		}
	}

	protected void SetLimitOffset(float left, float right, float top, float bottom)
	{
		limitOffset = new Vector4(left, right, top, bottom);
	}

	static int LayerBit(string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		return layer < 0 ? 0 : 1 << layer;
	}
}
