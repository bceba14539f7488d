/// <summary>
/// Fever (Giant) begins.
/// </summary>
public class LJUITextFever : LJUITextBase
{
}
