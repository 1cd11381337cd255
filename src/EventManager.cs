/*
 * Holds the game's events as public static delegates: a raiser invokes the field and every handler
 * added to it runs. Host's event command looks a field up by name and converts the line's words to
 * that Action's parameter types. Being plain fields, an assignment with = instead of += replaces
 * every listener.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's events. Each starts as an empty delegate, so raising one with no listener does nothing.
/// </summary>
public class EventManager
{
    public static Action ClickSoundEvent = delegate { };
    public static Action<bool> GamePauseEvent = delegate { };
    public static Action<bool> SwitchToolControlsEvent = delegate { };
    public static Action<eSteerControlType> SwitchSteerControlEvent = delegate { };
    public static Action<bool> StartEngineEvent = delegate { };
    public static Action<eVehicleTransmitionType> VehicleTransmitionTypeEvent = delegate { };
    public static Action<bool> ParkingBarActiveEvent = delegate { };
    public static Action<float> ParkingBarProgressEvent = delegate { };
    /// <summary>
    /// Host passes the first word as the bool and the rest of the line, spaces included, as the
    /// text.
    /// </summary>
    public static Action<bool, string> ObjectiveDialogeEvent = delegate { };
    public static Action GameCompleteEvent = delegate { };
    public static Action GameFailEvent = delegate { };
    public static Action GameTimeUpEvent = delegate { };
    public static Action<bool> HowToplayDialogeEvent = delegate { };
    public static Action<int> ToolSelectEvent = delegate { };
    public static Action<bool> ShowHelpScreenEvent = delegate { };
    public static Action RateUSEvent = delegate { };
    public static Action RateUSLikeitEvent = delegate { };
    public static Action RateUSNotNowEvent = delegate { };
    public static Action<int> VehicleChangeEvent = delegate { };
    public static Action<GameObject> SwitchVehicleControlsEvent = delegate { };
    public static Action<GameObject> MiniMapTargetEvent = delegate { };
}
