/// <summary>
/// On entry, sets animator float mVarName to the pattern's spawn direction, then plays the bomb-in
/// sound at this object.
/// </summary>
public class BombEnemySpawn : BombAnimState
{
    public override void Enter()
    {
        base.Enter();

        if (mAnimator != null && mVarName != string.Empty)
        {
            mAnimator.SetFloat(mVarName, mBombEnemy.Pattern.SpawnDirection);
        }

        FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_bomb_in, gameObject);

    }
}
