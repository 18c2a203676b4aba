/*
 * A UI event trigger that turns pointer input into a single roll value: 1 while pressed and 0 on
 * release or exit. It serves that value to Player through IController. The most recently enabled
 * instance becomes Current, and SetContralState shows or hides the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : EventTrigger, IController<Transform, PlayerOrder>
{

    private static PlayerController current;
    void Start()
    {
    }
    public static PlayerController Current { get { return current; } }
    private void OnEnable()
    {
        current = this;
    }

    public void SetContralState(bool result)
    {
        gameObject.SetActive(result);
    }

    float roll;

    public float GetOrder(Transform executor, PlayerOrder order)
    {
        switch (order)
        {
            case PlayerOrder.Roll:
                return roll;
            case PlayerOrder.Jump:
                // Jump reports the same value as roll, so one press drives both orders.
                return roll;
            default:
                return 0;
        }
    }

    public void ResetController()
    {
        roll = 0;
    }
    #region EventSystem
    public override void OnPointerDown(PointerEventData eventData)
    {

        base.OnPointerDown(eventData);
        roll = 1;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        // Moving off the element also releases the input, so dragging away stops the roll even
        // without a pointer-up event.
        roll = 0;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        roll = 0;
    }
    #endregion
}
