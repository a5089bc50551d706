/// <summary>
/// The room's ball slides between its place and endPoint exactly as MoveBackAndForth does.
/// </summary>
public class MenuBallMovement : MoveBackAndForth
{
}
