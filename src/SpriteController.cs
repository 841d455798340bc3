/// <summary>
/// Holds the sprite variations chosen for the current level.
/// </summary>
public class SpriteController
{
	static SpriteController instance;

	private GuitarService guitarVariation = GuitarService.NONE;

	public static SpriteController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SpriteController();
			}
			return instance;
		}
	}

	public GuitarService GetGuitarVariation()
	{
		return guitarVariation;
	}
}
