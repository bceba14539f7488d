/// <summary>
/// Super jump.
/// </summary>
public class LJUITextSuperJump : LJUITextBase
{
}
