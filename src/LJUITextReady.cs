/// <summary>
/// Start of a round; the Ready state waits until it has hidden itself.
/// </summary>
public class LJUITextReady : LJUITextBase
{
}
