/// <summary>
/// On entry, sets animator float mVarName to the pattern's spawn direction, then plays the bomb-out
/// sound at this object.
/// </summary>
public class BombEnemyLeave : BombAnimState
{

    public override void Enter()
    {
        base.Enter();

        if (mAnimator != null && mVarName != string.Empty)
        {
            mAnimator.SetFloat(mVarName, mBombEnemy.Pattern.SpawnDirection);
        }

        FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_bomb_out, gameObject);
    }
}
