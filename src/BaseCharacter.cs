/*
 * Extends the state machine base so that, after its Start, every skinned mesh renderer below this
 * object samples light probes at the environment manager's anchor.
 */
using UnityEngine;

public class BaseCharacter : CharacterStateMachine
{
    public float mHurtInvincibleTime;

    public Animator m_CurrentAnimator;


    protected override void Start()
    {
        base.Start();

        foreach (SkinnedMeshRenderer current_skinned_mesh_renderer in
            gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            // Checked per renderer; without an environment manager each anchor stays as it was.
            if (EnvironmentManager.Instance != null)
                current_skinned_mesh_renderer.lightProbeAnchor =
                EnvironmentManager.Instance.mLightProbeAnchor;
        }
    }
}
