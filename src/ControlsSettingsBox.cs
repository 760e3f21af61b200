/*
 * Presents the mouse and key binding options and moves them between the UI and the saved
 * RGD_Settings_Controls. Start hooks up the sensitivity label and prepares every KeybindInterface
 * found under this object. Save copies the slider, the toggle and each interface's current Keybind
 * into the settings. Load does the reverse, then rebuilds MyInput.Keybinds from the interfaces so
 * the loaded bindings take effect. Load prepares the interfaces itself if it runs before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsSettingsBox : OptionsMenuBox
{
    [SerializeField] [Header("Components")] private Slider sensitivitySlider = null;
    [SerializeField] private Text sensitivityText = null;
    [SerializeField] private Toggle mouseInvertYToggle = null;
    /// <summary>
    /// Handed to every KeybindInterface, whose key labels use its normal and highlighted colours.
    /// </summary>
    [SerializeField] private ColorBlock colorblock = default;

    /// <summary>
    /// Stays null until InitializeKeybindInterfaces runs from Start or from Load.
    /// </summary>
    private KeybindInterface[] keybindInterfaces = null;

    public float MouseSensitivity
    {
        get
        {
            return sensitivitySlider.value;
        }
        set
        {
            sensitivitySlider.value = value;
        }
    }

    public bool InvertMouseY
    {
        get
        {
            return mouseInvertYToggle.isOn;
        }
    }

    private void Start()
    {
        // The slider's new value argument is ignored, and the label re-reads the slider instead.
        sensitivitySlider.onValueChanged.AddListener(a => OnSensitivitySliderChange());

        InitializeKeybindInterfaces();
    }

    public override void Save(RGD_Settings settings)
    {
        base.Save(settings);

        RGD_Settings_Controls control = settings.controls;

        control.mouseSensitivity = MouseSensitivity;
        control.invertMouseY = InvertMouseY;
        // Holds one entry per interface, in GetComponentsInChildren order. Load matches entries by
        // identifier, not by position.
        control.keybinds = new Keybind[keybindInterfaces.Length];

        for (int i = 0; i < control.keybinds.Length; i++)
        {
            KeybindInterface keybindInterface = keybindInterfaces[i];
            control.keybinds[i] = keybindInterface.Keybind;
        }
    }

    public override void Load(RGD_Settings settings)
    {
        base.Load(settings);

        RGD_Settings_Controls control = settings.controls;

        mouseInvertYToggle.isOn = control.invertMouseY;
        sensitivitySlider.value = control.mouseSensitivity;
        // Called directly because assigning a value equal to the current one raises no change
        // event, which would leave the label stale.
        OnSensitivitySliderChange();

        if (keybindInterfaces == null)
            InitializeKeybindInterfaces();

        // Emptied first so the loop below leaves one entry per interface.
        MyInput.Keybinds.Clear();

        // Each interface takes the first saved keybind with its identifier. Without a match it
        // uses its inspector defaults, which also covers a null control.keybinds, the default.
        // Saved keybinds whose identifier matches no interface are dropped.
        for (int i = 0; i < keybindInterfaces.Length; i++)
        {
            KeybindInterface keybindInterface = keybindInterfaces[i];
            bool valueAssigned = false;

            if (control.keybinds != null)
            {
                for (int j = 0; j < control.keybinds.Length; j++)
                {
                    Keybind keybind = control.keybinds[j];

                    if (keybindInterface.Identifier == keybind.Identifier)
                    {
                        valueAssigned = true;
                        keybindInterface.Set(keybind);
                        break;
                    }
                }
            }

            if (!valueAssigned)
                keybindInterface.SetDefaultKeys();

            MyInput.Keybinds.Add(keybindInterface.Identifier, keybindInterface.Keybind);
        }
    }

    private void InitializeKeybindInterfaces()
    {
        keybindInterfaces = GetComponentsInChildren<KeybindInterface>();

        for (int i = 0; i < keybindInterfaces.Length; i++)
            keybindInterfaces[i].Initialize(colorblock);
    }

    public void OnSensitivitySliderChange()
    {
        // F1 keeps one decimal, so 2 is shown as "2.0".
        sensitivityText.text = sensitivitySlider.value.ToString("F1");
    }
}
