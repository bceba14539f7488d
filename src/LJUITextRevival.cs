/// <summary>
/// Revive jump.
/// </summary>
public class LJUITextRevival : LJUITextBase
{
}
