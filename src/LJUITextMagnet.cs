/// <summary>
/// Gift box Magnet.
/// </summary>
public class LJUITextMagnet : LJUITextBase
{
}
