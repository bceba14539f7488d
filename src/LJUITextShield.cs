/// <summary>
/// Gift box Shield.
/// </summary>
public class LJUITextShield : LJUITextBase
{
}
