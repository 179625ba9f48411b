/// <summary>
/// Registers the labels of one enum (see FpEnumAdapter).
/// </summary>
public delegate void EnumListInitialization();
