/*
 * Builds one small level by hand and runs it for 400 frames, printing its state every 20. Main
 * creates the player group with its nav agent, and the firefly with its text and a lit child. It
 * then adds a tutorial trigger that hands the firefly three points, a seven-block invisible
 * bridge, and an enemy with a two-point route. Each object comes from Make, which leaves it
 * inactive, so its fields can be set before SetActive wakes its components. The seeded Random
 * makes every run draw the same numbers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

// Plays Unity's part for one small level: the firefly, sent along an invisible bridge by a tutorial
// trigger, lights the blocks under it, then lights an enemy that chases and kills the player.
static class Program
{
    static void Main()
    {
        UnityEngine.Random.InitState(1);
        // This component is added to an active object, so it is woken at once and
        // GameControl.control is set before anything else is built.
        new GameObject("GameControl").AddComponent<GameControl>();

        // The Animator holds the dead flag that each printed line reads, and
        // PlayerController.YouAreDead sets it.
        GameObject player = Make("PlayerGroup", new Vector3(14, 0, 3), null, typeof(Animator), typeof(PlayerController), typeof(BoxCollider));
        player.tag = "PlayerGroup";
        Make("Agent", player.transform.position, player.transform, typeof(NavMeshAgent)).SetActive(true);
        // The player must be active when FireflyController.Start runs, because GameObject.Find
        // returns only active objects named PlayerGroup. Activating it also wakes the Agent child
        // that was made active just above.
        player.SetActive(true);

        GameObject firefly = Make("Firefly", new Vector3(0, 1, 0), null, typeof(FireflyController), typeof(BoxCollider));
        firefly.tag = "Firefly";
        firefly.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        // FireflyController.Say writes to this TextMesh child, and each printed line quotes it.
        Make("Text", firefly.transform.position, firefly.transform, typeof(TextMesh)).SetActive(true);
        GameObject luciole = Make("Luciole", firefly.transform.position, firefly.transform, typeof(Luciole));
        luciole.GetComponent<Luciole>().colorName = "c";
        // The Light sits under Luciole, which sits under Firefly. LightObject.OnTriggerStay climbs
        // from a trigger collider through its parents until it meets an enabled Light, so this
        // light's own box, made a trigger just below, is what lights the blocks.
        GameObject light = Make("Light", firefly.transform.position, luciole.transform, typeof(Light), typeof(BoxCollider));
        light.GetComponent<BoxCollider>().isTrigger = true;
        // The box is 3 high and centred at height 1, so it reaches down to -0.5, under the blocks
        // laid at height 0.
        light.GetComponent<BoxCollider>().size = new Vector3(2.5f, 3, 2.5f);
        light.SetActive(true);
        luciole.SetActive(true);
        // Light and Luciole were activated while their parent was still inactive, so nothing woke
        // then. Activating Firefly wakes the whole subtree at once.
        firefly.SetActive(true);

        // The trigger sits at the firefly's starting point, so its 2-unit box and the firefly's
        // collider overlap from the first physics step.
        GameObject trigger = Make("TutoTrigger", new Vector3(0, 1, 0), null, typeof(BoxCollider), typeof(TutoTriggerManager));
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        trigger.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        TutoTriggerManager tuto = trigger.GetComponent<TutoTriggerManager>();
        tuto.textToSay = "Suis-moi, ma lumière révèle le pont !";
        tuto.displayTextTime = 2;
        tuto.followingListPosMovement = true;
        // At the default speed of 3 and 0.02 s per step, the firefly moves 0.06 a frame. That is
        // about 34 frames to x 2, 100 more to x 8 across the bridge, and 42 more to x 10.5, beyond
        // the last block.
        tuto.listPos = new[] { new Vector3(2, 1, 0), new Vector3(8, 1, 0), new Vector3(10.5f, 1, 0) };
        trigger.SetActive(true);

        // Blocks are placed by world position after parenting, so they sit at x 2 to 8 whatever
        // the bridge's own position.
        GameObject bridge = Make("PontInvisible", new Vector3(5, 0, 0), null, typeof(NavMeshObstacle), typeof(PontInvisibleController));
        PontInvisibleBlock[] blocks = new PontInvisibleBlock[7];
        for (int i = 0; i < blocks.Length; i++)
        {
            GameObject block = Make("Bloc" + i, new Vector3(2 + i, 0, 0), bridge.transform, typeof(MeshRenderer), typeof(BoxCollider), typeof(PontInvisibleBlock));
            blocks[i] = block.GetComponent<PontInvisibleBlock>();
            blocks[i].lightTreshold = 1;
            blocks[i].isVisibleWhenNighted = false;
            block.SetActive(true);
        }
        bridge.SetActive(true);

        // The enemy starts on the first route point. The route runs 4 units along z at x 11, just
        // past the firefly's last point at x 10.5.
        GameObject enemy = Make("Ennemi", new Vector3(11, 0, -2), null, typeof(NavMeshAgent), typeof(AudioSource), typeof(BoxCollider), typeof(EnemyStateLightAgressivePatrol));
        enemy.GetComponent<EnemyStateLightAgressivePatrol>().speed = 1.5f;
        // ListPos returns the children of Route in hierarchy order, so Point0 comes before Point1.
        GameObject route = Make("Route", enemy.transform.position, enemy.transform, typeof(ListPos));
        Make("Point0", new Vector3(11, 0, -2), route.transform).SetActive(true);
        Make("Point1", new Vector3(11, 0, 2), route.transform).SetActive(true);
        route.SetActive(true);
        // The enemy is activated last, so Route and its points already exist when the enemy's
        // components wake.
        enemy.SetActive(true);
        EnemyStateLightAgressivePatrol ennemi = enemy.GetComponent<EnemyStateLightAgressivePatrol>();

        // 400 frames at 0.02 s each make 8 simulated seconds.
        for (int frame = 1; frame <= 400; frame++)
        {
            PlayerLoop.Frame();
            // This prints on frames 1, 21, 41 and so on up to 381, which gives twenty lines.
            if (frame % 20 == 1)
            {
                // A block shows - while its renderer is off; otherwise it shows its material's
                // alpha to one decimal.
                string shown = string.Join(" ", blocks.Select(b => b.GetComponent<Renderer>().enabled ? b.GetComponent<Renderer>().material.color.a.ToString("0.0") : "-"));
                Console.WriteLine($"frame {frame,3}: bridge [{shown}] obstacle {(bridge.GetComponent<NavMeshObstacle>().enabled ? "on" : "off")}"
                    + $" | firefly {firefly.transform.position} \"{firefly.GetComponentInChildren<TextMesh>().text}\""
                    + $" | enemy {ennemi.currentState.GetType().Name} at {enemy.transform.position}"
                    + $" | player {(player.GetComponent<Animator>().GetBool("dead") ? "dead" : "alive")}");
            }
        }
    }

    // Built inactive, so that the fields are set before Awake, as in a scene.
    static GameObject Make(string name, Vector3 position, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // The parent is set first, so the position set next is in world coordinates.
        go.transform.SetParent(parent);
        go.transform.position = position;
        // The object is made inactive before any component is added, so AddComponent only attaches
        // and wakes nothing. The caller's SetActive(true) does the waking after the fields are
        // set.
        go.SetActive(false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }
}
