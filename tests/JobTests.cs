using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time, each on a scene of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the jobs of ../shared/JOBS.md through the example's scene, as the example does.
/// </summary>
public class JobTests
{
    static Scene Play(params string[] lines)
    {
        Scene scene = new Scene();
        foreach (string line in lines)
        {
            scene.Run(line);
        }
        return scene;
    }

    [Fact]
    public void BusStop()
    {
        Scene s = Play("enter Point", "wait 1");
        Assert.Equal(Color.green, s.destination.point.GetComponent<Renderer>().material.color);
        Assert.Equal(0.12f, s.destination.stop.fillAmount, 3);
    }
}
