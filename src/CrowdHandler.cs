using UnityEngine;

/// <summary>
/// The crowd in front of the stage, in three rows one behind the other (row 0 in front).
/// </summary>
public class CrowdHandler : ScrollHandler
{
	const int rows = 3;

	[SerializeField]
	private float[] rowDepths = { 0f, 1f, 2f };

	[SerializeField]
	private float rowHeight = 0f;

	private int spawnedGaps;

	public int GetSpawnedGaps()
	{
		return spawnedGaps;
	}

	/// <summary>
	/// Adds a gap of the given width at the end of each row, or at the right edge of the view when
	/// the row ends before it; the rows are named "Gap id row".
	/// </summary>
	public void SpawnGap(int id, float width)
	{
		for (int row = 0; row < rows; row++)
		{
			ScrollItem last = sController.GetLastItemPosition(ScrollItemType.Crowd, row);
			float x = sController.GetGameOffset() + ScreenInfo.cameraRight;
			if (last.transform != null)
			{
				x = Mathf.Max(x, last.transform.position.x + last.width);
			}
			GameObject go = new GameObject("Gap " + id + " " + row);
			go.transform.parent = transform;
			go.transform.position = new Vector3(x, rowHeight, rowDepths[row]);
			sController.AddItem(ScrollItemType.Crowd, go, width, row).scrollHandler = this;
		}
		spawnedGaps++;
	}
}
