// Stand-in for the community Messenger event bus (outside code): its callback delegates.

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
