/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

using galrerel;

public class SplashScreen : MonoBehaviour {

}
