/*
 * Measures real, unscaled frame time. The first read of RealDeltaTime spawns a hidden GameObject
 * whose Update records the real time elapsed since its previous frame. Reads return that value
 * capped at Time.maximumDeltaTime.
 */
using UnityEngine;

public class RealTimesystem : MonoBehaviour {

    static RealTimesystem mRealTimesystem = null;
    static float mRealDeltaTime;

    static float mLastRealTime = 0f;

    public static float RealDeltaTime {
        get {
            if (mRealTimesystem == null)
                Spawn();

            // Capping stops long pauses, such as an app suspend, from producing huge steps.
            return Mathf.Min ( mRealDeltaTime, Time.maximumDeltaTime );
        }
    }

    static void Spawn () {
        GameObject game = new GameObject("_RealTimesystem");
                mRealTimesystem = game.AddComponent<RealTimesystem>();

                // Sets the baseline at spawn, so the first delta measures from that moment.
                mLastRealTime = Time.realtimeSinceStartup;
    }

    void Update() {
        float realTime   = Time.realtimeSinceStartup;
                mRealDeltaTime  = realTime - mLastRealTime;
                          mLastRealTime = realTime;
    }
}
