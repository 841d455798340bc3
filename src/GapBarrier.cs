using UnityEngine;

/// <summary>
/// Stops scrolling when a dead player reaches the barrier, at most once per enable.
/// </summary>
public class GapBarrier : MonoBehaviour {

	/********************************/
	/*           Variables			*/
	/********************************/
	private bool stoppedPlayer;	// Is the player already been stopped.



	/********************************/
	/*      Unity functions			*/
	/********************************/

	void OnEnable(){
		stoppedPlayer = false;
	}

	void OnTriggerEnter2D(Collider2D col){
		if(stoppedPlayer) return;		// Player already stopped.
		
		if (col.CompareTag("Player")) {
			if (GameController.Instance.Player.GetComponent<StateSwitcher>().GetCurrentControl().playerDead) {
				// Scrolling stops only if the player is already dead; a live player passes
				// through.
				GameController.Instance.ScrollController.SetScrollSpeed(0.0f,false,false);
				stoppedPlayer = true;		// Player stopped, so no need to bother with this anymore.
			}
		}
	}
}
