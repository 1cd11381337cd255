/// <summary>
/// How steering is offered to the player; SwitchSteerControlEvent carries one.
/// </summary>
public enum eSteerControlType
{
    SteeringButton,
    SteeringWheel,
    SteeringTilt
}
