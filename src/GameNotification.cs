/*
 * Shows queued text notifications one at a time with a slide tween. Show queues text, and PlayNoti
 * starts it only when state is 1. After a forward play (state 2), TweenDone sets a time two
 * seconds on for Update to play the tween back and returns state to 1. After the backward play,
 * TweenDone starts the next queued text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameNotification : MonoBehaviour {

	private UITweener tween;

	//manage state
	private float timer;
	private int state; //0 - none, 1 - just ended, 2 - playing,

	private Queue<string> queue;

	private UILabel description;

	public static GameNotification instance = null;
	void Singleton(){
		StopAllCoroutines ();
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	void Awake(){
		Singleton ();
	}

	// Use this for initialization
	void Start () {
		tween = GetComponent<TweenOffset>();

		queue = new Queue<string>();

		timer = -1;
		state = 1;

		description = transform.Find ("Description").GetComponent<UILabel> ();

	}



	public void Show(string description){
		queue.Enqueue (description);
		PlayNoti ();
	}

	private void PlayNoti(){


		if (queue.Count > 0 && state == 1) {
			state = 2;
			// A nearly finished tween is wound back to 0.74 so the forward play still moves
			// visibly.
			if (tween.tweenFactor >= 0.95) {
				tween.tweenFactor = 0.74f;
			}
			tween.PlayForward ();
			description.text = queue.Peek ();
			queue.Dequeue ();
		}

	}
	
	// Update is called once per frame
	void Update () {

		if (timer != -1 && Time.time > timer) {

			tween.PlayReverse();
			timer = -1;
			
		}
	}

	public void TweenDone(){

		if (state == 2) {

			timer = Time.time + 2f;
			state = 1;

		} else if (state == 1) {

			PlayNoti ();

		}

	}





}
