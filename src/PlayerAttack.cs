/// <summary>
/// Attack state of the mount; PlayerDragon leaves it for Idle after mDuration.
/// </summary>
public class PlayerAttack : TimedState
{
}
