/// <summary>
/// On entry, writes the pattern's spawn direction to the animator float mVarName, unless unset.
/// </summary>
public class BombEnemyIdle : BombAnimState
{

    public override void Enter()
    {
        base.Enter();

        if (mAnimator != null && mVarName != string.Empty)
        {
            mAnimator.SetFloat(mVarName, mBombEnemy.Pattern.SpawnDirection);
        }
    }
}
