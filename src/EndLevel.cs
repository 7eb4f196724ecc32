/*
 * Sends EndLevel with sceneToLoad, through ExecuteEvents, to IPlayerMessageTarget components on a
 * colliding object tagged PlayerGroup. Its light hooks do nothing, and Start and FixedUpdate only
 * forward to the base class.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class EndLevel : LightObject
{
    public int lightTreshold;

    public int sceneToLoad;

    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        base.FixedUpdate();
    }

    void OnCollisionEnter(Collision other)
    {
		
        if (other.gameObject.tag == "PlayerGroup")
        {
            Debug.Log("Reached end of level");
            ExecuteEvents.Execute<IPlayerMessageTarget>(
                target: other.gameObject,
                eventData: null,
                functor: (dest, data) =>
                {
                    dest.EndLevel(sceneToLoad);
                }
            );
        }
    }

    protected override void Lighted(Color color, GameObject emetor, int priority)
    {
        // Below lightTreshold this falls through to Nighted, which is also empty, so lighting has
        // no effect either way.
        if (priority >= lightTreshold)
        {
        }
        else Nighted(color, emetor);
    }
    protected override void Nighted(Color color, GameObject emetor)
    {
    }
}
