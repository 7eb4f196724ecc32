/*
 * On a trigger contact tagged Pluie, spawns the effect 2 units above and marks its
 * AnimationGoutteDEau onlyOnce. It then hides this object's renderer while the object itself
 * stays.
 */
using UnityEngine;
/**
 * Class used to display the PluieEffect on contact with rain.
 */
public class PluieEffect : MonoBehaviour {
    public GameObject effect;

    private void OnTriggerEnter(Collider col) {
        if(col.CompareTag("Pluie"))
        {
            GameObject effectTemp = Instantiate(effect,
                this.transform.position + new Vector3(0,2f,0), Quaternion.identity);
            effectTemp.GetComponentInChildren<AnimationGoutteDEau>().onlyOnce = true;
            GetComponent<Renderer>().enabled = false;
        }
    }
}
