/*
 * Holds one scrolled element's object references plus its offset, width, index and layer as public
 * fields.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ScrollItem
{
	public GameObject gameObject;
	public Transform transform;
	public ScrollHandler scrollHandler;
	public ScrollableObject scrollableObject;
	public float offset;
	public float width;
	public float widthOffset;
	public int index;
	public int layer;
}
