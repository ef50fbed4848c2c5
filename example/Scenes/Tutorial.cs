/*
 * Builds the tutorial scene in code: the audio, a canvas holding the TutorialManager's hidden
 * panels and buttons, a tagged player, and one object per interactive step. Each step object
 * carries TutorialEventsHandler components whose events call the manager's TutorialActionStarted
 * or TutorialActionComplete with a step number. The step array assigned at the end ties each UI
 * element, mask and item to its instruction text, and TutorialStep and TutorialHandler are the
 * small builders it uses.
 */
using UnityEngine;
using UnityEngine.UI;
using Events = TutorialEventsHandler.Events;

public static partial class Scenes
{
    /// <summary>
    /// The tutorial: a tip, three UI steps ended by the joystick, a key and a button, a zone to walk into, an
    /// item to eat, the name panel and the last tip. Each action's handler sits on the object its step shows.
    /// </summary>
    static void Tutorial()
    {
        Audio();
        var canvas = Canvas();
        var tm = Add<TutorialManager>("TutorialManager");
        var btnNext = Add<Button>("btnNext", canvas, false);
        btnNext.onClick.AddListener(tm.Next);
        // The manager keeps the button's GameObject, not the Button, so it can show and hide it.
        tm.btnNext = btnNext.gameObject;
        tm.pnlIns = Obj("pnlIns", canvas, false);
        tm.txtIns = Label("txtIns", tm.pnlIns.transform);
        tm.pnlGuide = Obj("pnlGuide", canvas, false);
        tm.txtTip = Label("txtTip", tm.pnlGuide.transform);
        tm.pnlName = Obj("pnlName", canvas, false);
        Label("txtName", tm.pnlName.transform, "What is your name?");
        tm.inputName = Add<InputField>("inputName", tm.pnlName.transform);
        // The error label starts hidden and sits in the name panel beside the input field and OK
        // button.
        tm.txtNameError = Label("txtNameError", tm.pnlName.transform, "Please enter a name.", false);
        Add<Button>("btnOk", tm.pnlName.transform).onClick.AddListener(tm.EnterName);

        var player = Obj("Player");
        // The tag must match the zone handler's triggerTag, and the BoxCollider is needed because
        // a trigger contact only reaches OnTriggerEnter when the other object has a Collider.
        player.tag = "Player";
        player.AddComponent<BoxCollider>();

        var joystick = Obj("Joystick", canvas, false);
        // Both joystick handlers sit on one object, so the step starts on drag and completes only
        // when the drag ends.
        TutorialHandler(joystick, Events.Drag).OnDrag.AddListener(() => tm.TutorialActionStarted(1));
        TutorialHandler(joystick, Events.EndDrag).EndDrag.AddListener(() => tm.TutorialActionComplete(1));
        var btnRun = Obj("btnRun", canvas, false);
        var run = TutorialHandler(btnRun, Events.KeyPressed);
        run.btnKeyCode = KeyCode.LeftShift;
        // A single key press is the whole action, so start and completion are reported together.
        run.OnKeyPress.AddListener(() => { tm.TutorialActionStarted(2); tm.TutorialActionComplete(2); });
        var btnAttack = Obj("btnAttack", canvas, false);
        var attack = TutorialHandler(btnAttack, Events.ButtonPressed);
        attack.axisName = "Attack";
        attack.OnButtonPress.AddListener(() => { tm.TutorialActionStarted(3); tm.TutorialActionComplete(3); });
        var zone = Obj("Zone", null, false);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var trigger = TutorialHandler(zone, Events.Trigger);
        trigger.triggerTag = "Player";
        trigger.OnTrigger.AddListener(() => tm.TutorialActionComplete(4));
        var meat = Obj("Meat", null, false);
        // Eating reports only completion, with no start call.
        TutorialHandler(meat, Events.Complete).OnActionComplete.AddListener(() => tm.TutorialActionComplete(5));

        // Action numbers match array positions: the joystick is step 1, run 2, attack 3, zone 4
        // and meat 5.
        tm.tutorial = new[]
        {
            TutorialStep(null, null, null, "Welcome to the wild! Let's learn the basics.", next: true),
            TutorialStep(joystick, Obj("JoystickMask", canvas, false), null, "Drag the joystick to walk."),
            TutorialStep(btnRun, Obj("RunMask", canvas, false), null, "Hold Shift to run."),
            TutorialStep(btnAttack, Obj("AttackMask", canvas, false), null, "Press Attack to bite."),
            TutorialStep(null, null, zone, "Walk into the glowing zone."),
            TutorialStep(null, null, meat, "Eat the meat."),
            TutorialStep(tm.pnlName, Obj("NameMask", canvas, false), null, null),
            TutorialStep(null, null, null, "Well done! You are ready for the wild.", finish: true),
        };
    }

    /// <summary>
    /// hasIns comes from ins, so the name step, passed null, has no instruction.
    /// </summary>
    static TutorialManager.Tutorial TutorialStep(GameObject ui, GameObject mask, GameObject item, string ins, bool next = false, bool finish = false) =>
        new TutorialManager.Tutorial { UiElement = ui, UiMask = mask, itemToInteract = item, hasIns = ins != null, ins = ins, nxtBtn = next, finishBtn = finish };

    /// <summary>A TutorialEventsHandler of that kind.</summary>
    static TutorialEventsHandler TutorialHandler(GameObject on, Events kind)
    {
        var h = on.AddComponent<TutorialEventsHandler>();
        h.tutorialEvents = kind;
        return h;
    }
}
