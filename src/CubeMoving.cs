/*
 * Animates one emitted cube, and Init must run first to cache the renderer and rigidbody and
 * record the start position. LaunchPreExplosion then jiggles the cube around that point, and
 * EndPreExplosion snaps it back hidden. LaunchRelease throws it off and shrinks it until it is
 * destroyed.
 */
using UnityEngine;

public class CubeMoving : MonoBehaviour
{

    Vector3 direction;
    Vector3 initialPos;
    float scaling;
    Rigidbody rb;
    Renderer rend;
    float lifeTime;
    float lifeRemaining;
    float periodFloat;
    float timing = 0;
    float randomu;

    bool randomRotation = false;

    bool dying = false;
    bool preExplode = false;

    public void Init(Vector3 Sdirection, float scaling, float lifeTime, bool randomRotation = false)
    {
        this.rend = this.gameObject.GetComponent<Renderer>(); // fonctionne
        this.rb = this.GetComponent<Rigidbody>();

        this.direction = Sdirection;
        this.scaling = scaling;
        this.lifeTime = lifeTime;
        this.lifeRemaining = lifeTime;
        this.randomRotation = randomRotation;
        this.randomu = Random.value;
        this.initialPos = this.transform.position;
        this.transform.localScale = this.transform.localScale * scaling; // fonctionne
    }

    public void EndPreExplosion()
    {
        this.preExplode = false;
        this.transform.position = initialPos;
        this.rend.enabled = false;
    }

    public void ColorCube(Color c)
    {
        this.rend.material.SetColor("_EmissionColor", c);
    }

    public void LaunchRelease()
    {
        this.preExplode = false;
        this.rb.velocity = this.direction; // fonctionne
        if (randomRotation)
        {
            this.rb.angularVelocity = Random.insideUnitSphere;
        }
        this.dying = true;
    }

    public void LaunchPreExplosion(float periodFloat)
    {
        this.rend.enabled = true;
        // A cube already released ignores the jiggle but is still made visible.
        if (!dying)
        {
            this.periodFloat = periodFloat;
            preExplode = true;
        }
    }

    void FixedUpdate()
    {
        timing = timing + Time.deltaTime;
        if (preExplode)
        {
            // The offset runs along direction with amplitude 0.2 × randomu. The sine has a period
            // of 2 / periodFloat seconds, so periodFloat 1 cycles every 2 s.
            transform.position = initialPos + this.direction * randomu * 0.2f * Mathf.Sin((timing + randomu) * Mathf.PI * periodFloat);
        }

        if (dying)
        {
            // Scale falls linearly to zero over lifeTime: scaling 0.5 and lifeTime 2 give a
            // uniform 0.25 after 1 s, replacing the prefab scale set in Init.
            lifeRemaining = lifeRemaining - Time.deltaTime;
            if (lifeRemaining > 0)
                this.transform.localScale = new Vector3(1f, 1f, 1f) * this.scaling * lifeRemaining / this.lifeTime;
            else
                Destroy(this.gameObject);
        }
    }
}
