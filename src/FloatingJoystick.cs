using UnityEngine;
using UnityEngine.EventSystems;

// Token: 0x02000008 RID: 8
public class FloatingJoystick : Joystick
{
    // Token: 0x06000028 RID: 40
    protected override void Start()
    {
    }

    // Token: 0x06000029 RID: 41
    public override void OnPointerDown(PointerEventData eventData)
    {
    }

    // Token: 0x0600002A RID: 42
    public override void OnPointerUp(PointerEventData eventData)
    {
    }
}
