/// <summary>
/// Level-load check of the managers; only its skip flag is used.
/// </summary>
public static class SingleManagerValidator
{
	// Set when the debugger screen closes, so the next OnLevelWasLoaded check is skipped.
	public static bool m_IgnoreLevelWasLoaded;
}
