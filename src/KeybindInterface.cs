/*
 * Implements one row of the key binding menu: a primary and an alternate key for one identifier,
 * the current Keybind, and rebinding by pressing a key. ControlsSettingsBox calls Initialize
 * first, which stores the colours and adds hover entries to each button's EventTrigger. It then
 * calls Set or SetDefaultKeys before reading Keybind. The StartAssign methods run a coroutine that
 * waits for a key press, writes it into the Keybind and refreshes both labels. While that
 * coroutine runs, hovering no longer recolours the labels.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pairs a key button with the label that shows its key. Initialize and Refresh skip whichever of
/// the two is unset.
/// </summary>
[Serializable]
public class KeyConnection
{
    public Button button;
    public Text text;
}

public class KeybindInterface : MonoBehaviour
{
    /// <summary>
    /// Used by SetDefaultKeys when no saved binding carries this row's identifier.
    /// </summary>
    [SerializeField] private KeyCode mainKeyDefault = KeyCode.None;
    [SerializeField] private KeyCode altKeyDefault = KeyCode.None;

    [SerializeField] [Space(20)] private KeyConnection mainKey = null;
    [SerializeField] private KeyConnection altKey = null;

    /// <summary>
    /// Saved keybinds are matched to rows by this value.
    /// </summary>
    [Tooltip("Used when saving and loading keybinds")]
    [SerializeField] private string identifier = string.Empty;

    private Keybind keybind;
    private ColorBlock colorblock;
    /// <summary>
    /// True while AssignKey waits for a press, and the hover handlers do nothing during that time.
    /// </summary>
    private bool assigningKey;

    public Keybind Keybind
    {
        get
        {
            return keybind;
        }
    }

    public string Identifier
    {
        get
        {
            return identifier;
        }
    }

    public void Initialize(ColorBlock colorblock)
    {
        this.colorblock = colorblock;

        if (mainKey.text != null)
            mainKey.text.color = colorblock.normalColor;

        if (altKey.text != null)
            altKey.text.color = colorblock.normalColor;

        if (mainKey.button != null)
        {
            // The button needs an EventTrigger component. Entries are appended, so every
            // Initialize call adds another enter and exit pair.
            EventTrigger eventTrigger = mainKey.button.GetComponent<EventTrigger>();

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerEnter;
            entry.callback.AddListener(eventData => PointerEnter(mainKey));
            eventTrigger.triggers.Add(entry);

            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerExit;
            entry.callback.AddListener(eventData => PointerExit(mainKey));
            eventTrigger.triggers.Add(entry);
        }

        if (altKey.button != null)
        {
            EventTrigger eventTrigger = altKey.button.GetComponent<EventTrigger>();

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerEnter;
            entry.callback.AddListener(eventData => PointerEnter(altKey));
            eventTrigger.triggers.Add(entry);

            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerExit;
            entry.callback.AddListener(eventData => PointerExit(altKey));
            eventTrigger.triggers.Add(entry);
        }
    }

    public void Set(Keybind keybind)
    {
        this.keybind = keybind;
        Refresh();
    }

    public void SetDefaultKeys()
    {
        keybind = new Keybind(Identifier, mainKeyDefault, altKeyDefault);
        Refresh();
    }

    public void StartAssignMainKey()
    {
        StartCoroutine(AssignKey(KeybindKey.MainKey));
    }

    public void StartAssignAltKey()
    {
        StartCoroutine(AssignKey(KeybindKey.AltKey));
    }

    public void PointerEnter(KeyConnection key)
    {
        if (assigningKey)
            return;

        key.text.color = colorblock.highlightedColor;
    }

    public void PointerExit(KeyConnection key)
    {
        if (assigningKey)
            return;

        key.text.color = colorblock.normalColor;
    }

    private IEnumerator AssignKey(KeybindKey key)
    {
        assigningKey = true;
        // The chosen label shows "-" in the highlight colour until a key arrives.
        Text text = key == KeybindKey.AltKey ? altKey.text : mainKey.text;

        text.text = "-";
        text.color = colorblock.highlightedColor;

        while (true)
        {
            // anyKeyDown is true only in the frame a key or mouse button goes down. Until then the
            // loop yields one frame at a time.
            if (Input.anyKeyDown)
            {
                // Every held KeyCode is checked in enum order, so with several held the last one
                // found is stored.
                foreach (KeyCode kcode in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKey(kcode))
                    {
                        if (key == KeybindKey.MainKey)
                            keybind.MainKey = kcode;
                        else
                            keybind.AltKey = kcode;
                    }
                }

                // Labels are rewritten after the first press, then the loop ends.
                Refresh();
                break;
            }

            yield return null;
        }

        text.color = colorblock.normalColor;
        assigningKey = false;
    }

    private void Refresh()
    {
        if (mainKey.text != null)
            mainKey.text.text = keybind.MainKey.ToShortString();

        if (altKey.text != null)
            altKey.text.text = keybind.AltKey.ToShortString();
    }
}
