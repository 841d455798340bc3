/*
 * Animates a strumming hand. Each Stroke call sweeps the hand over 0.05 seconds between its
 * starting pose and a pose one unit lower and turned 25 degrees, alternating direction each time.
 * LateUpdate sets the stroke pose first and then adds a small circular wobble on top, which pauses
 * while the time scale is zero.
 */
using UnityEngine;

public class MiniGameHand : MonoBehaviour {

    Vector3 origPosition;
    Vector3 origRotation;
    Vector3 endPosition;
    Vector3 endRotation;

    public bool stroke = false;
    public int direction = 0;
    public float counter = 0;
    public float time;
    float movementCounter;
    float moveAmplitude;
    float moveFrequency;
    Vector3 moveOffset;

	void Start ()
    {
        origPosition = transform.localPosition;
        endPosition = origPosition + Vector3.down;

        origRotation = transform.localEulerAngles;
        endRotation = origRotation - Vector3.forward * 25.0f;

        time = 0.05f;

        counter = time;
        direction = -1;

        moveAmplitude = 0.0025f;
        moveFrequency = 10.0f;
    }

    public void Stroke()
    {
        stroke = true;
        // Direction starts at -1, so the first stroke becomes 1 and moves down, and the next flips
        // back and returns, alternating down and up.
        direction *= -1;
        counter = time;
    }

    void LateUpdate ()
    {
        StrokeUpdate();
        BasicMovementUpdate();
	}

    void StrokeUpdate()
    {
        if (stroke)
        {
            if (counter > 0.0f)
            {
                counter -= Time.deltaTime;
                
                if (counter <= 0.0f)
                {
                    counter = 0.0f;
                    stroke = false;
                }
            }

            // With direction 1, progress rises from 0 to 1 as counter falls (counter 0.025 of 0.05
            // gives 0.5); with -1 it falls from 1 to 0. Stroke stays true on the frame counter
            // hits zero, so the end pose is set exactly.
            float progress = (direction == 1) ? (1.0f - counter / time) : (counter / time);
            transform.localPosition = Vector3.Lerp(origPosition, endPosition, progress);
            transform.localEulerAngles = Vector3.Lerp(origRotation, endRotation, progress);
            // The pose was just set outright, so the wobble must not take back an offset that no
            // longer applies.
            moveOffset = Vector3.zero;
        }
    }

    void BasicMovementUpdate()
    {
        if (Time.timeScale > 0.0f)
        {
            movementCounter += Time.deltaTime;

            // Adds a small circular wobble of radius 0.0025 on top of the stroke pose; last frame's
            // offset is taken back first, so the wobble does not accumulate between strokes.
            float x = moveAmplitude * Mathf.Cos(moveFrequency * movementCounter);
            float y = moveAmplitude * Mathf.Sin(moveFrequency * movementCounter);

            transform.localPosition += new Vector3(x, y, 0.0f) - moveOffset;
            moveOffset = new Vector3(x, y, 0.0f);
        }
    }
}
