using System;

/// <summary>
/// How a bomb enemy comes in; SpawnDirection feeds the animator parameter of its states.
/// </summary>
[Serializable]
public class BombPattern
{
	public float SpawnDirection;
}
