/*
 * Interactable light whose child Light components all take one color from colorName. It accepts a
 * letter or the full name for cyan, magenta or yellow and uses white otherwise; interacting
 * removes the object.
 */
using UnityEngine;

public class Luciole : BasicInteractionTarget
{
    // Start is called before the first frame update
    public string colorName;
    Light[] lightCones;
    protected override void Start()
    {
        lightCones = GetComponentsInChildren<Light>();
        foreach(Light lc in lightCones)
        {
        if (colorName == "c" || colorName == "Cyan")
            {
                lc.color = Color.cyan;
            }

            else if (colorName == "m" || colorName == "Magenta")
            {
                print("m");
                lc.color = Color.magenta;
            }

            else if (colorName == "y" || colorName == "Yellow")
            {
                lc.color = Color.yellow;
            }
            else
            {
                // Any other value, including an empty or unset name, gives white.
                lc.color = Color.white;
            }
        }
    
    }

    public override void Interact()
    {
        Destroy(gameObject);
    }

    void Update() {
        
    }
}
