/// <summary>
/// One buff. LJBuffManager keeps one per type and reuses it, so a widget that holds it (LJUIBuffItem)
/// also follows the next buff of that type; LJUIIngame's fever bar lets go of it once it is over.
/// leftTime 0 means it is over.
/// </summary>
public class LJBuff
{
	public LJCSVUpgrade.E_TYPE	type;
	public float				duration;	// time given by the last Add
	public float				leftTime;	// counts down in game time
}
