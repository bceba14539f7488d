/// <summary>
/// Gold won at the point where an obstacle is smashed; pooled.
/// It follows its target through uiWorldToScreen, and hiding returns it to the pool.
/// </summary>
public class LJUITextGold : LJUITextBase
{
	public GUIWorldToScreen uiWorldToScreen;

	public override void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			// The position is updated once per enable, so a reused text is placed at its new target.
			uiWorldToScreen.enabled = true;
		}
	}
}
