/// <summary>
/// Shown right after Ready, as the run starts.
/// </summary>
public class LJUITextFly : LJUITextBase
{
}
