// Stand-in for UnityEngine.Events: the game imports the namespace but calls nothing in it; it
// holds the UnityAction delegate.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
