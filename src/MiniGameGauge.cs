using UnityEngine;

public class MiniGameGauge : MonoBehaviour
{
    Renderer myRenderer;
    float percentage;
    float lastPercentage;

    // Use this for initialization
    void Start()
    {
        myRenderer = transform.FindChild("Radial_Renderer").GetComponent<Renderer>();

        SetPercentage(0.0f, true);
    }

    // Update is called once per frame
    void Update()
    {
        // The bar eases toward the target each frame and stops updating once within 0.01 of it, so
        // small changes finish without ever reaching the exact value.
        if (Mathf.Abs(percentage - lastPercentage) > 0.01f)
        {
            lastPercentage = Mathf.Lerp(lastPercentage, percentage, Time.deltaTime * 7.5f);

            myRenderer.material.SetFloat("_Cutoff", lastPercentage / 100.0f);
        }
    }

    public void SetPercentage(float percentage, bool instant = false)
    {
        lastPercentage = this.percentage;
        // Stored values stay in 0..100, so hits and misses never push the gauge past full or below
        // empty.
        this.percentage = Mathf.Clamp(percentage, 0.0f, 100.0f);
        
        if (instant)
        {
            // The instant path draws the clamped value at once and marks it drawn, so Update has
            // nothing left to ease.
            lastPercentage = this.percentage;
            myRenderer.material.SetFloat("_Cutoff", this.percentage / 100.0f);
        }
    }

    public float GetPercentage()
    {
        return percentage;
    }
}
