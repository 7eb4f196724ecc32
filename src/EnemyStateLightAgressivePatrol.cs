/*
 * Enemy that starts a looping attack sound on its first lighting, and switches to chasing the
 * player whenever light at or above lightTreshold reaches it.
 */
using UnityEngine;


public class EnemyStateLightAgressivePatrol : AbstractEnnemi {
    
    AudioSource efxSource;
    AudioClip[] listClip;
    private bool soundPlaying = false;

    public int lightTreshold = 1;

    protected override void Lighted(Color color, GameObject emetor, int priority) {      

        // soundPlaying keeps the clip from being reloaded and restarted on every later lighting.
        if (soundPlaying == false){
            efxSource = GetComponent<AudioSource>();
            listClip = new AudioClip[1]{(AudioClip)Resources.Load("Bruits NAVI/Ball_attack1")};
            efxSource.Stop();
            efxSource.clip = listClip[0];
            efxSource.Play();
            efxSource.loop = true;
            soundPlaying = true;
        }
 
        if (priority >= lightTreshold){
            currentState.toChasePlayerState();
        } else {
            Nighted(color, emetor);
        }
    }
    
    protected override void Nighted(Color color, GameObject emetor){
    }
}
