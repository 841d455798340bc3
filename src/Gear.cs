using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A gear spun at a set speed, scaled inversely by its parent's x scale.
/// </summary>
public class Gear : SerializeLevelObject {

	[SerializeField]
	private bool counterClock;	// True makes the gear spin counterclockwise.
	private float speed;	// Speed of the gear.
	private float speedMultiplier;
	private int dir;
	private bool init;


	/********************************/
	/*      Unity Functions			*/
	/********************************/
	private void Init() {
		// A bigger parent turns more slowly: at scale 1.5, 75 / 1.5 = 50.
		speedMultiplier = 75f / transform.parent.localScale.x;
		dir = 1;
		init = true;
	}
	
	private void Update () {
		if (!init) {
			Init();
		}
		
		int clockWise = counterClock ? -1 * dir : 1 * dir; // spin direction
		// speed stays 0 until SetRotationSpeed is called, so the gear does not turn.
		transform.Rotate(Vector3.forward * clockWise * speed * speedMultiplier * Time.deltaTime);
	}



	/********************************/
	/*        Public functions		*/
	/********************************/
	public void SetRotationSpeed(float speed) {
		this.speed = speed; // sets the speed of rotation of the gear.
	}

	public void ChangeDirection() {
		dir *= -1;
	}

	/********************************/
	/*    Serialization Functions	*/
	/********************************/
	public override void Deserialize(List<object> objects) {
		// Expects objects[0] to be the bool written by Serialize.
		this.counterClock = (bool)objects[0];
	}

	public override List<object> Serialize() {
		return new List<object>() {this.counterClock};
	}
}
