/*
 * Shows and hides a hint image on a child canvas with small animations. ActivateHint turns the
 * canvas on, and Update then grows the image from zero to full size while bobbing it up and down.
 * DesactivateHint only sets a flag; Update then shrinks the image toward zero before hiding
 * everything and resetting scale and position. Start picks the sprite once from the joystick
 * setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintAnimScript : MonoBehaviour
{
    Canvas hintCanvas;
    Image hintImage;
    RectTransform imageRectTransform;
    public bool activatedOnStart;
    bool alreadyActivated;
    bool toBeDeactivated;
    public Sprite keyboardCommandImage;
    public Sprite joystickCommandImage;

    // Start is called before the first frame update
    void Start() {
        hintCanvas = GetComponentInChildren<Canvas>();
        hintImage = GetComponentInChildren<Image>();
        hintImage.sprite = GameControl.control.joystick ? joystickCommandImage : keyboardCommandImage;
        imageRectTransform = hintImage.rectTransform;
        InitHint();
        toBeDeactivated = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (alreadyActivated) {
            if (toBeDeactivated) {
                imageRectTransform.localScale = Vector3.Lerp(imageRectTransform.localScale, Vector3.zero, 10 * Time.deltaTime);
                imageRectTransform.localPosition = Vector3.Lerp(imageRectTransform.localPosition, Vector3.zero, 10 * Time.deltaTime);
                // At 60 fps each step keeps about 5/6 of the scale, so from 1 the scale crosses
                // 0.01 after about 26 frames.
                if (imageRectTransform.localScale.x <= 0.01f) {
                    hintImage.enabled = false;
                    hintCanvas.enabled = false;
                    imageRectTransform.localScale = Vector3.one;
                    imageRectTransform.localPosition = Vector3.zero;
                    alreadyActivated = false;
                    toBeDeactivated = false;
                }
            } else {
                imageRectTransform.localScale = Vector3.Lerp(imageRectTransform.localScale, Vector3.one, 10 * Time.deltaTime);
                // The bob target y is 2cos(2t) − 0.5, ranging from −2.5 to 1.5. Lerp clamps the
                // 100·dt factor to 1 at normal frame rates, so the image follows the target
                // directly.
                imageRectTransform.localPosition = Vector3.Lerp(imageRectTransform.localPosition, Vector3.up * (2 * Mathf.Cos(2 * Time.time) - 0.5f), 100 * Time.deltaTime);
            }
        }
    }

    public void ActivateHint() {
        // Ignored while the hint is shown or still shrinking, since alreadyActivated clears only
        // when the shrink ends.
        if (!alreadyActivated) {
            imageRectTransform.localScale = Vector3.zero;
            hintCanvas.enabled = true;
            hintImage.enabled = true;
            alreadyActivated = true;
        }
    }

    void InitHint() {
        alreadyActivated = activatedOnStart;
        hintImage.enabled = activatedOnStart;
        hintCanvas.enabled = activatedOnStart;
        imageRectTransform.localScale = Vector3.one;
        imageRectTransform.localPosition = Vector3.zero;
    }

    public void DesactivateHint() {
        if (alreadyActivated) {
            toBeDeactivated = true;
        }
    }
}
