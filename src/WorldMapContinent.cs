using UnityEngine;

/// <summary>
/// A continent of the world map: its ID (WorldMapController.ContinentID, also the index of its
/// subcategory in the levels category), its name in the database and its airport.
/// </summary>
public class WorldMapContinent : MonoBehaviour
{
	public int ID;

	public string levelName;

	public WorldMapAirport airport;
}
