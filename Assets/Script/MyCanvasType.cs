using UnityEngine;
/// <summary>
/// My canvas type.
/// </summary>
public enum MyCanvasType
{
	/// <summary>
	/// Home is 0 and the default for an unset canvas type.
	/// </summary>
	Home,
	Game,
    Daily,
    MapWorld
}
