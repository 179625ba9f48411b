// Stand-in for the EZ GUI UI kit (outside code), written from its callers: pointer data (only its event kinds are used).
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE = 0,
		PRESS = 1,
		RELEASE = 2,
		TAP = 3
	}
}
