/*
 * Plays a control panel's Animator triggers, driven by inspector flags, public calls, or a "Crush"
 * message on the "ControlPanel" channel. Once crushed, the panel ignores every later button,
 * switch or crush. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class ControlPanel : MonoBehaviour
{
    public bool buttonTrigger;
    public bool switch1Trigger;
    public bool switch2Trigger;
    public bool crushTrigger;

    private Animator _anim;
    private bool _crushed;

    private void Start()
    {
        _anim = GetComponent<Animator>();

        Messenger.instance.Subscribe("ControlPanel", OnControlPanelMessage);
    }

    /// <summary>
    /// Each flag acts as a one-shot button and is cleared before its action runs, so setting it
    /// fires once.
    /// </summary>
    private void Update()
    {
        if (buttonTrigger)
        {
            buttonTrigger = false;
            Button();
        }
        if (switch1Trigger)
        {
            switch1Trigger = false;
            Switch(1);
        }
        if (switch2Trigger)
        {
            switch2Trigger = false;
            Switch(2);
        }
        if (crushTrigger)
        {
            crushTrigger = false;
            Crush();
        }
    }

    public void Button()
    {
        if (!_crushed)
        {
            _anim.SetTrigger("Button");
        }
    }

    public void Switch(int number)
    {
        if (!_crushed)
        {
            // Switch(1) fires the "Switch1" trigger.
            _anim.SetTrigger("Switch" + number);
        }
    }

    public void Crush()
    {
        if (!_crushed)
        {
            if (_anim)
            {
                _anim.SetTrigger("Crush");
                _anim.SetBool("IsCrushed", true);
            }
            // Marked crushed even when no Animator was found.
            _crushed = true;
        }
    }

    private void OnControlPanelMessage(Message message)
    {
        if (message.message == "Crush")
        {
            Crush();
        }
    }

    private void OnDestroy()
    {
        // Checks the messenger first, since it may already be gone during teardown.
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("ControlPanel", OnControlPanelMessage);
        }
    }
}
