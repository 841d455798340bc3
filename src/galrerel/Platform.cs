namespace galrerel {

	/// <summary>
	/// Platform values for modules and backend data; -1 stands for every platform.
	/// </summary>
	public enum Platform {
		Android = 2,
		IOS = 4,
	}
}
