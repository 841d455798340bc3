/*
 * Fills this object at start with 50 background stroke copies loaded from resources, parented to
 * it in one vertical column.
 */
using UnityEngine;

public class MiniGameLineSpawner : MonoBehaviour {

    Object strokObj;

	// Use this for initialization
	void Start ()
    {
        strokObj = Resources.Load("MiniGame/BGStroke");
        SpawnStrokes(50);
    }

    void SpawnStrokes(int amount)
    {
        float spawnAmount = amount;

        for (int i = 0; i < spawnAmount; i++)
        {
            GameObject stroke = (GameObject)Instantiate(strokObj);
            stroke.transform.parent = transform;
            // Dividing by the float count gives steps of 0.2 from -6 to 3.8.
            stroke.transform.position = transform.position + new Vector3(4.0f, -6.0f + i / spawnAmount * 10, 0.0f);
        }
    }
}
