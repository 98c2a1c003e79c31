/// <summary>
/// The "BallMoving" state: a shot's ball is rolling; breakable walls break only now.
/// </summary>
public class StateBallMoving : State
{
	public StateBallMoving() : base("BallMoving")
	{
	}
}
