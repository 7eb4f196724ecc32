/*
 * Gives every test a cleared PlayerLoop and Random seeded with 7, and builds scene objects
 * inactive until their fields and children are set. Parallel tests are turned off, since all tests
 * drive the one static PlayerLoop. Make creates inactive objects, Add fills a component before it
 * wakes, and Player, Lamp and Enemy build on both.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds objects as a level joins them, in a fresh scene for each test.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts cleared and with the same
    /// random picks.
    /// </summary>
    protected SceneTest()
    {
        PlayerLoop.Clear();
        UnityEngine.Random.InitState(7);
    }

    // Components are added while the object is inactive, so set() fills the fields before Awake.
    protected static GameObject Make(string name, Vector3 position, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        // The parent is set first, then the position, so the position is in world space.
        go.transform.SetParent(parent);
        go.transform.position = position;
        go.SetActive(false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        // The object's own active flag is restored afterwards, so an inactive object stays
        // inactive until its caller switches it on.
        bool active = go.activeSelf;
        go.SetActive(false);
        T component = go.AddComponent<T>();
        set?.Invoke(component);
        go.SetActive(active);
        return component;
    }

    protected static GameObject Player(Vector3 position)
    {
        GameObject player = Make("PlayerGroup", position, null, typeof(Animator), typeof(PlayerController), typeof(BoxCollider));
        // Dead reads the "dead" bool on this object's Animator.
        player.tag = "PlayerGroup";
        player.SetActive(true);
        return player;
    }

    protected static GameObject Lamp(Vector3 position, Color color, float intensity = 1)
    {
        GameObject lamp = Make("Lamp", position, null, typeof(BoxCollider));
        // The light is added through Add, so its colour and intensity are set before it wakes.
        lamp.GetComponent<BoxCollider>().isTrigger = true;
        Add<Light>(lamp, l => { l.color = color; l.intensity = intensity; });
        lamp.SetActive(true);
        return lamp;
    }

    // An enemy as a level holds it: agent, sound, collider, and a ListPos child of route points.
    protected static T Enemy<T>(Vector3 position, Action<T> set, params Vector3[] route) where T : AbstractEnnemi
    {
        GameObject enemy = Make("Ennemi", position, null, typeof(NavMeshAgent), typeof(AudioSource), typeof(BoxCollider));
        T script = Add(enemy, set);
        // The route is added while the enemy is still off, so the enemy wakes with all its points.
        GameObject list = Make("Route", position, enemy.transform, typeof(ListPos));
        foreach (Vector3 point in route)
        {
            Make("Point", point, list.transform).SetActive(true);
        }
        list.SetActive(true);
        enemy.SetActive(true);
        return script;
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
    }

    protected static bool Dead(GameObject player) => player.GetComponent<Animator>().GetBool("dead");
}
