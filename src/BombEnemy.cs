/// <summary>
/// Enemy that flies in as a bomb along its pattern.
/// </summary>
public class BombEnemy : BaseEnemy
{
	public BombPattern Pattern = new BombPattern();
}
