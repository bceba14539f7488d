/// <summary>
/// Gift box Spring.
/// </summary>
public class LJUITextBalloon : LJUITextBase
{
}
