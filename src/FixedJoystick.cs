/// <summary>
/// Uses the base Joystick unchanged and adds no behaviour of its own.
/// </summary>
public class FixedJoystick : Joystick
{

}
