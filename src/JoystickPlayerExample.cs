using UnityEngine;

// Token: 0x02000002 RID: 2
public class JoystickPlayerExample : MonoBehaviour
{
    // Token: 0x04000001 RID: 1
    // (Offset: 0x18)
    public float speed;

    // Token: 0x04000002 RID: 2
    // (Offset: 0x20)
    public VariableJoystick variableJoystick;

    // Token: 0x04000003 RID: 3
    // (Offset: 0x28)
    public Rigidbody rb;
}
