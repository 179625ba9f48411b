/// <summary>
/// Adds no members, so it behaves exactly as its base RandomAnimState.
/// </summary>
public class EnemyHurt2 : RandomAnimState
{

}
