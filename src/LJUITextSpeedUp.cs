/// <summary>
/// Speed up; only hidden before a round.
/// </summary>
public class LJUITextSpeedUp : LJUITextBase
{
}
