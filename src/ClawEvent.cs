/// <summary>
/// The type names of the claw's events.
/// </summary>
public class ClawEvent
{
	public const string COLLIDE = "COLLIDE";
	public const string EXPAND = "EXPAND";
	public const string SHRINK = "SHRINK";
	public const string MOTION_STOP = "MOTION_STOP";
}
