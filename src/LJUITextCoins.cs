/// <summary>
/// Gift box ChangeItem (double coins).
/// </summary>
public class LJUITextCoins : LJUITextBase
{
}
