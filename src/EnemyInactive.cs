public class EnemyInactive : State {

    /// <summary>
    /// Entering this state despawns the ogre, so it ends the enemy's run.
    /// </summary>
    public override void Enter()
    {
        // call base functionality
        base.Enter();

        // call method on enemy to despawn him
        GetComponent<BaseEnemy>().Despawn();
    }
}
