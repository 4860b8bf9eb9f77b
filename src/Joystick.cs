using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the on-screen sticks. The pointer's offset from the stick's centre over its radius gives
/// Horizontal and Vertical, at most 1 long; a stick pushed to its rim is hittable.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    [SerializeField] protected Vector2 radius = Vector2.one;
    public RectTransform joystickHandle;

    private Vector2 input = Vector2.zero;
    private bool canTouch;

    protected virtual void Start()
    {
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Input is ignored until allowTouch.
        if (!canTouch)
            return;
        Vector2 offset = eventData.position - (Vector2)transform.position;
        input = offset / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
        clicked();
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        loseTouch();
        clicked();
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        // Past the rim the input keeps its direction at length 1.
        if (magnitude > 1)
            input = normalised;
    }

    public void allowTouch()
    {
        canTouch = true;
    }

    public void stopTouch()
    {
        canTouch = false;
        loseTouch();
    }

    public void loseTouch()
    {
        input = Vector2.zero;
    }

    public bool Hittable()
    {
        return input.magnitude >= 0.999f;
    }

    // Puts the handle where the input points.
    public void clicked()
    {
        joystickHandle.anchoredPosition = input * radius;
    }
}
