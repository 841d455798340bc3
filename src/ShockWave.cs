using UnityEngine;

/// <summary>
/// A wave that sweeps the screen from left to right (tagged "Shockwave": gaps it touches remove
/// themselves); it collects the free coins it touches when collectCoins is set.
/// </summary>
public class ShockWave : MonoBehaviour
{
	[SerializeField]
	private float speed = 30f;

	public bool collectCoins;

	void OnEnable()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.Shockwave);
	}

	void Update()
	{
		transform.position += Vector3.right * speed * Time.deltaTime;
		float rightEdge = GameController.Instance.ScrollController.GetGameOffset() + ScreenInfo.cameraRight;
		if (transform.position.x > rightEdge + 5f)
		{
			collectCoins = false;
			AssetLoaderSDL.Instance.RemoveAsset(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!collectCoins)
		{
			return;
		}
		Coin coin = other.GetComponent<Coin>();
		if (coin != null && coin.GetState() == Coin.States.Idle)
		{
			coin.Collect();
		}
	}
}
