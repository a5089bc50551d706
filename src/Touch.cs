/// <summary>
/// The players' throwing input on the camera rig. OnlineTouch already holds all of it.
/// </summary>
public class Touch : OnlineTouch
{
}
