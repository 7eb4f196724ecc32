using UnityEngine;
using Xunit;

public class LightObjectTests : SceneTest
{
    [Fact]
    public void BlocAppearFadesInUnderLightAndOutInDarkness()
    {
        GameObject bloc = Make("Bloc", Vector3.zero, null, typeof(MeshRenderer), typeof(BoxCollider));
        BlocAppear appear = Add<BlocAppear>(bloc, b => { b.lightTreshold = 1; b.isVisibleWhenNighted = false; });
        bloc.SetActive(true);
        Renderer rend = bloc.GetComponent<Renderer>();
        PlayerLoop.Run(5);
        Assert.False(rend.enabled);

        GameObject lamp = Lamp(new Vector3(0.8f, 0, 0), Color.cyan);
        PlayerLoop.Run(25);
        Assert.True(rend.enabled);
        Assert.InRange(rend.material.color.a, 0.4f, 0.6f);
        PlayerLoop.Run(30);
        Assert.Equal(1f, rend.material.color.a);

        Object.Destroy(lamp);
        PlayerLoop.Run(60);
        Assert.Equal(0f, rend.material.color.a);

        // A light under lightTreshold acts as darkness.
        appear.lightTreshold = 2;
        Lamp(Vector3.zero, Color.cyan, 1);
        PlayerLoop.Run(30);
        Assert.Equal(0f, rend.material.color.a);
    }
}
