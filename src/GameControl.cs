using UnityEngine;

/// <summary>
/// The game's settings, reached through GameControl.control.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl control;

    public bool joystick;

    // One colour for each world, those of the firefly.
    public Color[] worldColors = { Color.cyan, Color.magenta, Color.yellow };

    void Awake()
    {
        control = this;
    }

    public Color getColorForWorld(int world)
    {
        return worldColors[world];
    }
}
