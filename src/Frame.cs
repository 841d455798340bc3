using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// A collectible record that spins while idle and, once touched, scatters its fractal pieces,
/// shrinks them to nothing over one second and collects the attached coin.
/// </summary>
public class Frame : MonoBehaviour
{
	/// <summary>
	/// Gameobject that holds the sprite.
	/// </summary>
	[SerializeField]
	private GameObject sprite;

	/// <summary>
	/// Parent of the fractal parts of the record.
	/// </summary>
	private Transform fractalParent;

	/// <summary>
	/// The explosion effect object.
	/// </summary>
	private GameObject explosion;

	/// <summary>
	/// The coin attached to the record.
	/// </summary>
	private Coin coin;

	/// <summary>
	/// Initial coin position. (so it can revert back to it)
	/// </summary>
	private Vector3 coinPosition;

	/// <summary>
	/// State switcher (check if player has double coin pickup).
	/// </summary>
	private StateSwitcher stateSwitcher;

	/// <summary>
	/// The fractal renderes.
	/// </summary>
	private MeshRenderer[] meshRenderers;

	/// <summary>
	/// The fractal struct.
	/// </summary>
	struct Fractal
	{
		public Transform trans;
		public Vector3 direction;
		public Vector3 origScale;
	}
	
	/// <summary>
	/// Default state.
	/// </summary>
	enum States
	{
		Idle,
		Destroy
	}

	/// <summary>
	/// Actual list of the fractals.
	/// </summary>
	private List<Fractal> fractals = new List<Fractal>();

	/// <summary>
	/// State that the record is in (default/destroy).
	/// </summary>
	private States state;

	/// <summary>
	/// The speed at which the record rotates.
	/// </summary>
	private float rotateSpeed;

	/// <summary>
	/// Lifespan of the record fractals.
	/// </summary>
	private float timer;

	/// <summary>
	/// The destruction force of the fractals
	/// </summary>
	private float destructionForce;

	/// <summary>
	/// To know if the coin has to be repositioned (if the record was moved since coin was separated from it).
	/// </summary>
	private bool repositionCoin;

	/// <summary>
	/// Is the record collected.
	/// </summary>
	private bool collected;

	//mat stuff
	private bool useDoubleCoinMaterial;
	/// <summary>
	/// Shared by every Frame; loaded once from Resources on the first OnEnable, index 0 for normal
	/// and 1 for the double coin look.
	/// </summary>
	private static Material[] materials;

	private void Start()
	{
		if(GameController.Instance != null)
		{
			stateSwitcher = GameController.Instance.Player.GetComponent<StateSwitcher>();
		}
		// Start runs only once, so the fractal list and coin are seeded here and OnEnable only
		// resets them on later reuse.
		explosion = transform.FindChild("Explosion").gameObject;
		rotateSpeed = 200f;
		SeedList();
		// Each record always pays 25 coins.
		coin.coinAmount = 25;
		coinPosition = coin.transform.localPosition;
	}

	/// <summary>
	/// Resets all fractal parts to the fractalparent position.
	/// Also rescales them.
	/// </summary>
	private void OnEnable()
	{
		state = States.Idle;
		// On the first enable the list is still empty, since SeedList runs later in Start; this
		// loop only matters when the record is re-enabled.
		foreach (Fractal fractal in fractals) {
			fractal.trans.position = fractalParent.transform.position;
			fractal.trans.localScale = fractal.origScale;
		}
		// Clearing the flag makes the next Update put the coin back into its framed state and
		// starting position.
		if (coin != null) { repositionCoin = false; }

		if (materials == null) {
			materials = new Material[2];
			for (int i = 0; i < materials.Length; i++) {
				materials [i] = (Material)Resources.Load(("Materials/Frame " + (i + 1)));
			}
		}
		SetMaterial ();

		// OnEnable can run before Start, so the explosion may not be looked up yet.
		if (!explosion) {explosion = transform.FindChild("Explosion").gameObject;}
		explosion.SetActive(false);
		collected = false;
		// One second of shrink time; Destroying lerps scale with 1 - timer, so 0.5s in gives half
		// the original scale.
		timer = 1f;
	}

	/// <summary>
	/// Adds all record fractals to a fractal list.
	/// Also receives the coin object and makes the appropriate changes to it.
	/// </summary>
	private void SeedList()
	{
		fractalParent = transform.Find("FrameFractal");
		int childCount = fractalParent.childCount;
		for (int i = 0; i < childCount; i++) {
			Fractal fractalTemp;
			
			fractalTemp = new Fractal();
			fractalTemp.trans = fractalParent.GetChild(i);
			fractalTemp.direction = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
			fractalTemp.origScale = fractalTemp.trans.localScale;
			fractals.Add(fractalTemp);
		}
		coin = transform.Find("FrameCoin").GetComponent<Coin>();
		coin.SetState(Coin.States.Framed);
		meshRenderers = fractalParent.GetComponentsInChildren<MeshRenderer> ();
	}

	private void Update()
	{
		// Runs once per enable, after Start has seeded the coin, so the coin is reset even if it
		// left the frame on a previous use.
		if (!repositionCoin)
		{
			coin.SetState(Coin.States.Framed);
			coin.transform.localPosition = coinPosition;
			repositionCoin = true;
		}

		// Polled every frame so the material follows the double coin power-up turning on or off
		// mid-run; with no GameController (stateSwitcher null) the material is left as is.
		if (stateSwitcher != null && stateSwitcher.HasDoubleCoin() != useDoubleCoinMaterial) {
			SetMaterial();
		}

		switch(state)
		{
		case States.Idle:
			Rotation();
			break;

		case States.Destroy:
			Destroying();
			break;
		}
	}

	/// <summary>
	/// If in DESTROY state - fractals are being sent flying around.
	/// </summary>
	private void Destroying()
	{
		// The timer is clamped at 0 so the lerp factor never passes 1 and the pieces stay at zero
		// scale.
		if (timer > 0f) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				timer = 0f;
			}
		}
		
		foreach(Fractal fractal in fractals) {
			// Pieces keep flying along their random direction for as long as the record stays
			// enabled; only the scale stops at zero.
			fractal.trans.position += fractal.direction * destructionForce * Time.deltaTime;
			fractal.trans.localScale = Vector3.Lerp(fractal.origScale, Vector3.zero, 1 - timer);
		}
	}

	/// <summary>
	/// Rotate the parent object around Y axis - creates a rotation of all fractals.
	/// </summary>
	private void Rotation()
	{
		transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Collect the record. Destroy the record and its fractals.
	/// Also create an explosion on its position.
	/// </summary>
	private void Collect()
	{
		// Guards against a second collection while the pieces are still flying.
		if (state == States.Destroy) { return; }

		collected = true;
		state = States.Destroy;
		
		destructionForce = Random.Range(10f, 15f);
		
		explosion.SetActive(true);
		
		GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer);
		GameController.Instance.AudioController.PlaySound(SoundClip.FramedRecord);
		
		MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Record));
		HOFController.instance.SendInfo(new HOFInfo.HOFCollectionInfo(HOFInfo.HOFCollectionInfo.Target.Frame));
		AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Frame));

		GameController.Instance.ScrollController.GetLightHandler().FocusPlayer();
		// transform.rotation.y is a quaternion component, not an angle in degrees.
		explosion.transform.eulerAngles = new Vector3(0f, -1 * transform.rotation.y, 0f);
		if (sprite) {
			sprite.transform.eulerAngles = new Vector3(0f, -1 * transform.rotation.y, 0f);
		}

		coin.Collect();
	}

	/// <summary>
	/// If player collides with the record - collect it.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col)
	{
		if(!collected)
		{
			Collect();
		}
	}

	private void SetMaterial() {
		// With no GameController in the scene stateSwitcher stays null and the material is left as
		// is.
		if (materials == null || stateSwitcher == null) {
			return;
		}
		if (materials.Length == 0) {
			return;
		}
		
		useDoubleCoinMaterial = stateSwitcher.HasDoubleCoin ();
		if (useDoubleCoinMaterial) {
			foreach (var renderer in meshRenderers) {
				renderer.sharedMaterial = materials[1];
			}
		} else {
			foreach (var renderer in meshRenderers) {
				renderer.sharedMaterial = materials[0];
			}
		}
	}
}
