/// <summary>
/// Adds nothing to Joystick, so it behaves as the base stick.
/// </summary>
public class VariableJoystick : Joystick
{
}
