// Token: 0x02000007 RID: 7
public class FixedJoystick : Joystick
{
}
