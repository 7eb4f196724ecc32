using UnityEngine;
using UnityEngine.UI;

public class InteractBubble : MonoBehaviour
{

    TextMesh text;
    /// <summary>
    /// Shown text is set once at start; later edits to the field are not applied.
    /// </summary>
    public string bubbleText = "\"E\" pour intéragir.";

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMesh>();
        text.text = bubbleText;
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
