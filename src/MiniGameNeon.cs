/*
 * Flashes a child glow sprite once per StartPulse call. The glow starts invisible, and its alpha
 * then follows the absolute sine of a timer that advances by 10 per second.
 */
using UnityEngine;

public class MiniGameNeon : MonoBehaviour {

    SpriteRenderer glowRenderer;
    Transform glow;
    float pulseTimer;
    bool pulseOnce;

	// Use this for initialization
	void Start ()
    {
        glow = transform.Find("Glow");
        glowRenderer = glow.GetComponent<SpriteRenderer>();
     
        glowRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (pulseOnce)
        {
            pulseTimer += 10.0f * Time.deltaTime;
            glowRenderer.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Abs(Mathf.Sin(pulseTimer)));

            // The sine turns negative past pi, about 0.31 seconds in, which ends one fade in and
            // out.
            if (Mathf.Sin(pulseTimer) < 0.0f)
            {
                pulseOnce = false;
            }
        }
    }

    public void StartPulse()
    {
        pulseOnce = true;
        pulseTimer = 0.0f;
    }
}
