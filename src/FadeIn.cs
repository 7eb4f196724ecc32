using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour {

    public Image image;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // The Lerp approaches clear but may never match it exactly, so the 3 s timer is the real
        // way out.
        image.color = Color.Lerp(image.color, Color.clear, 3f*Time.deltaTime);
        if (image.color == Color.clear || timer >= 3f) {
            // This destroys the whole GameObject, not just the component.
            Destroy(this.gameObject);
        }
    }
}
