/// <summary>
/// Mega (star) jump.
/// </summary>
public class LJUITextMegaJump : LJUITextBase
{
}
