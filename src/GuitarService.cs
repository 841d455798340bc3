/// <summary>
/// Which guitar-neck variation a level shows; NONE is the plain neck with its scrape sound.
/// </summary>
public enum GuitarService
{
	NONE
}
