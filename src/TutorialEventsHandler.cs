/*
 * Turns one kind of tutorial input, chosen by tutorialEvents, into an inspector UnityEvent. The
 * kinds are drag start and end from ControlFreak2 axes, a button or key press, or entering a
 * trigger with a given tag. Only the fields for the selected kind show in the inspector.
 * ActionComplete fires OnActionComplete whatever kind is selected.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using ControlFreak2;

public class TutorialEventsHandler : MonoBehaviour
{
    public enum Events { Drag, EndDrag, ButtonPressed, KeyPressed, Trigger, Complete };
    public Events tutorialEvents;

    [ShowIf("tutorialEvents", Events.Drag)]
    public UnityEvent OnDrag;

    [ShowIf("tutorialEvents", Events.EndDrag)]
    public UnityEvent EndDrag;

    [ShowIf("tutorialEvents", Events.ButtonPressed)]
    public string axisName;
    [ShowIf("tutorialEvents", Events.ButtonPressed)]
    public UnityEvent OnButtonPress;

    [ShowIf("tutorialEvents", Events.KeyPressed)]
    public KeyCode btnKeyCode;
    [ShowIf("tutorialEvents", Events.KeyPressed)]
    public UnityEvent OnKeyPress;

    [ShowIf("tutorialEvents", Events.Trigger)]
    public string triggerTag;
    [ShowIf("tutorialEvents", Events.Trigger)]
    public UnityEvent OnTrigger;

    [ShowIf("tutorialEvents", Events.Complete)]
    public UnityEvent OnActionComplete;

    float h, v;
    bool isDragging;

    private void LateUpdate()
    {
        // Drag and EndDrag share one detector, so either mode can fire both events. OnDrag fires
        // every frame either axis exceeds 0.35 in magnitude. EndDrag fires once, when both axes
        // return to exactly zero after a drag. For example, h 0.5 fires OnDrag, h 0.2 fires
        // nothing, and h 0 fires EndDrag.
        if (tutorialEvents == Events.Drag || tutorialEvents == Events.EndDrag)
        {
            h = CF2Input.GetAxisRaw("Horizontal");
            v = CF2Input.GetAxisRaw("Vertical");

            if (h > 0.35f || h < -0.35f || v > 0.35f || v < -0.35f)
            {
                isDragging = true;
                OnDrag.Invoke();
            }
            else if (h == 0 && v == 0 && isDragging)
            {
                isDragging = false;
                EndDrag.Invoke();
            }
        }
        else if (tutorialEvents == Events.KeyPressed)
        {
            if (CF2Input.GetKeyDown(btnKeyCode))
            {
                OnKeyPress.Invoke();
            }
        }
        else if (tutorialEvents == Events.ButtonPressed)
        {
            if (CF2Input.GetButtonDown(axisName))
            {
                OnButtonPress.Invoke();
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Unity calls this only when this collider or the other one is a trigger. The event fires
        // only in Trigger mode and only for the configured tag.
        if (tutorialEvents == Events.Trigger)
        {
            if (other.gameObject.CompareTag(triggerTag))
            {
                OnTrigger.Invoke();
            }
        }
    }

    public void ActionComplete()
    {
        OnActionComplete.Invoke();
    }

}
