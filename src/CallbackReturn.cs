/// <summary>
/// A callback that returns a value, e.g. the progress a popup polls.
/// </summary>
public delegate T CallbackReturn<T>();
