using UnityEngine;

namespace galrerel {
/// <summary>
/// Three view modes in galrerel with explicit values 0 to 2.
/// </summary>
public enum ViewState {
	VIEWSTATE_FULLSCREEN = 0,
	VIEWSTATE_FILLED = 1,
	VIEWSTATE_SNAPPED = 2,
};

}
