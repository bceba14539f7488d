/// <summary>
/// Shadow (tomb or gift box).
/// </summary>
public class LJUITextGhost : LJUITextBase
{
}
