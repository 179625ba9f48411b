/// <summary>
/// Empty base type for event payloads passed to BaseMission.Notify.
/// </summary>
public abstract class BaseMissionStruct
{
	protected BaseMissionStruct()
	{
	}
}
