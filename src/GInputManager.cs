/// <summary>
/// Input checks shared by the scenes.
/// </summary>
public static class GInputManager
{
	/// <summary>
	/// True when the current touch is on an NGUI widget.
	/// </summary>
	public static bool IsCheckNGUIEvent()
	{
		return null != UICamera.hoveredObject;
	}
}
