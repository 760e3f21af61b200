/*
 * Serializable store for mouse sensitivity, inverted Y and the saved keybinds, written and read by
 * name through ISerializable. The parameterless constructor starts from SetDefaults. Its null
 * keybinds make ControlsSettingsBox give every row its default keys.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class RGD_Settings_Controls : SerializableBehaviour
{
    public float mouseSensitivity;
    public bool invertMouseY;

    public Keybind[] keybinds;

    public RGD_Settings_Controls() : base()
    {
        SetDefaults(new StreamingContext());
    }

    public RGD_Settings_Controls(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        // Entries are matched by name, so their order doesn't matter and unknown names are
        // skipped. The names must stay equal to those written in GetObjectData.
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "MouseSensitivity":
                    mouseSensitivity = (float)entry.Value;
                    break;
                case "InvertMouseY":
                    invertMouseY = (bool)entry.Value;
                    break;
                case "Keybinds":
                    keybinds = (Keybind[])entry.Value;
                    break;
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("MouseSensitivity", mouseSensitivity);
        info.AddValue("InvertMouseY", invertMouseY);
        info.AddValue("Keybinds", keybinds);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        mouseSensitivity = 1;
        invertMouseY = false;
        keybinds = null;
    }
}
