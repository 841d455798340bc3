using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	[SerializeField]
	private Transform coin;
	static bool firstCheck = true;
	AsyncOperation Async;
	static bool firstLoadingTime = true;
	
	void Start()
	{
		// A first load that started from a scene other than MoreGames is not treated as the first
		// loading time.
		if(firstLoadingTime && GameController.Instance != null && GameController.Instance.sceneLoaded != GameController.Scenes.MoreGames)
		{
			firstLoadingTime = false;
		}
		
		if( (GameController.Instance!=null) && !firstLoadingTime ) //if there's a gamecontroller and not first loaded
		{
			firstCheck = false;
			StartCoroutine( LoadLevel( GameController.Instance.GetNextScene() ) );
		} 
		else if( firstCheck && GameController.Instance != null ) //first time ever 
		{
			// On the very first load, GetCharacterCustomization decides between the Game and MapMenu
			// scenes; firstCheck stays true in the MapMenu case so the choice repeats next time.
			if( !GameController.Instance.GetCharacterCustomization() )
			{
				firstCheck = false;
				StartCoroutine( LoadLevel( (int)GameController.Scenes.Game ) );
			}
			else
			{
				StartCoroutine( LoadLevel( (int)GameController.Scenes.MapMenu ) );
			}
		}
		else
		{
			StartCoroutine( LoadLevel( (int)GameController.Scenes.Game ) );
		}
		firstLoadingTime = false;
		AssetLoaderSDL.Instance.Unload();
		SpriteLoader.Flush();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
	}
	
	IEnumerator LoadLevel( int level, bool fade = false )
	{
		if( AudioController.Instance != null )
		{
			// Atmosphere bus fades over 0.1 s and the wait matches it, so the crowd sound is
			// stopped only once silent.
			AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 0f, 0.1f, 0f);
			yield return new WaitForSeconds( 0.1f );
			AudioController.Instance.StopSound( SoundClip.CrowdAtmo );
			AudioController.Instance.ResetAllBusses();
		}
		
		Async = Application.LoadLevelAsync( level );
		yield return Async;

		
	}
}
