using System;

/// <summary>
/// Ad events raised by the screens. Each starts as an empty delegate.
/// </summary>
public class AdEvent
{
    public static Action LevelOpenEvent = delegate { };
    public static Action ModeOpenEvent = delegate { };
    public static Action ExitEvent = delegate { };
}
