/// <summary>
/// Random-animation state of a bomb enemy, knowing the BombEnemy on the same object.
/// </summary>
public class BombAnimState : RandomAnimState
{
	protected BombEnemy mBombEnemy;

	// Set in Awake, as a state may be entered before its Start.
	private void Awake()
	{
		mBombEnemy = GetComponent<BombEnemy>();
	}
}
