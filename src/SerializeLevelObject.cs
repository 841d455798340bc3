using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the level objects whose settings the level data saves and restores.
/// </summary>
public abstract class SerializeLevelObject : MonoBehaviour
{
	public abstract List<object> Serialize();

	public abstract void Deserialize(List<object> objects);
}
