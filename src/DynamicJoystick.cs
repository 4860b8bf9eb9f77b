using UnityEngine;
using UnityEngine.EventSystems;

// Token: 0x02000006 RID: 6
public class DynamicJoystick : Joystick
{
    // Token: 0x04000017 RID: 23
    // (Offset: 0x58)
    [SerializeField]
    private float moveThreshold;

    // Token: 0x17000009 RID: 9
    // (get) Token: 0x06000020 RID: 32 (set) Token: 0x06000021 RID: 33
    public float MoveThreshold { get; set; }

    // Token: 0x06000022 RID: 34
    protected override void Start()
    {
    }

    // Token: 0x06000023 RID: 35
    public override void OnPointerDown(PointerEventData eventData)
    {
    }

    // Token: 0x06000024 RID: 36
    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    // Token: 0x06000025 RID: 37
    protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
    }
}
