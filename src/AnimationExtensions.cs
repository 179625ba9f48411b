using UnityEngine;

/// <summary>
/// Helpers for the legacy Animation component.
/// </summary>
public static class AnimationExtensions
{
	/// <summary>
	/// Makes i_Clip the animation's clip and plays it.
	/// </summary>
	public static void Play(Animation i_Animation, AnimationClip i_Clip)
	{
		i_Animation.clip = i_Clip;
		i_Animation.Play();
	}
}
