/*
 * Plays one sound per cone phase by polling the Animator's opening, inRotation and closing bools
 * each physics step once started is true.
 */
using UnityEngine;

public class EnemyConeSoundManager : MonoBehaviour
{

    private AudioSource efxSource;
    private AudioClip[] listClip;
    private Animator anim;

    private bool opening = false;
    private bool closing = false;
    private bool inRotation = false;

    private bool musicOpening = false;
    private bool musicRotation = false;
    private bool musicClosing = false;
    private bool started = false;

    public void Awake()
    {

        // Clip order matters: index 0 plays on opening, 1 in rotation and 2 on closing.
        listClip = new AudioClip[] { (AudioClip)Resources.Load("Bruits NAVI/Light_on"), (AudioClip)Resources.Load("Bruits NAVI/Cone_warn"), (AudioClip)Resources.Load("Bruits NAVI/Cone_close") };
    }

    public void Start()
    {
        efxSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    public void FixedUpdate()
    {
        opening = anim.GetBool("opening");
        closing = anim.GetBool("closing");
        inRotation = anim.GetBool("inRotation");
        started = anim.GetBool("started");

        if (started)
        {

            // Each flag latches so its clip plays once per phase, and the next phase rearms the
            // previous one: rotation clears the opening latch, closing clears the rotation latch
            // and opening clears the closing latch.
            if (opening && !musicOpening)
            {
                efxSource.volume = 1;
                PlaySingle(listClip[0]);
                musicOpening = true;
                musicClosing = false;
            }

            if (inRotation && !musicRotation)
            {
                efxSource.volume = 0.4f;
                PlaySingle(listClip[1]);
                musicRotation = true;
                musicOpening = false;
            }

            if (closing && !musicClosing)
            {
                // Stop cuts any clip still sounding on this source before the quieter closing
                // sound.
                efxSource.Stop();
                efxSource.volume = 0.2f;
                PlaySingle(listClip[2]);
                musicClosing = true;
                musicRotation = false;
            }
        }
    }

    public void PlaySingle(AudioClip clip)
    {

        efxSource.PlayOneShot(clip);

    }

}
