/*
 * Hurt state: entering it picks a random hurt animation and plays the hurt sound.
 */
using UnityEngine;


public class PlayerHurt : State
{
	public float mDuration = 1.5f;
	
	public PlayerHurt()
	{
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	public override void Enter()
	{
		base.Enter();
		
		// Integer Random.Range excludes 5, so the index is 1 to 4.
		GetComponent<PlayerDragon>().DragonAnimator.SetFloat("HurtAnimIndex", float.Parse(Random.Range(1,5).ToString()));
		
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ps_dr_hurt);
	}
}
