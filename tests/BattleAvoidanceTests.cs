using Battle;
using Pathfinding;
using UnityEngine;
using Xunit;

/// <summary>
/// Units on the battlefield keep out of each other's way: each stamps the path grid around it
/// with its own tag, where two meet the nodes get the overlap tag, and a unit that leaves gives
/// its area back.
/// </summary>
public class BattleAvoidanceTests
{
    private static uint TagAt(float x, float z)
    {
        return AstarPath.active.GetNearest(new Vector3(x, 0, z), NNConstraint.None).node.Tag;
    }

    private static GameObject Unit(string name, float x, float z)
    {
        var unit = new GameObject(name);
        unit.transform.position = new Vector3(x, 0, z);
        unit.AddComponent<SphereCollider>().radius = 3;
        return unit;
    }

    [Fact]
    public void UnitsTagTheirAreaAndShareTheOverlap()
    {
        var host = new GameObject("Astar");
        host.AddComponent<AstarPath>();
        var grid = (GridGraph)AstarPath.active.astarData.AddGraph(typeof(GridGraph));
        grid.width = 20;
        grid.depth = 20;
        grid.nodeSize = 1;
        grid.center = new Vector3(10, 0, 10);
        grid.UpdateSizeFromWidthDepth();
        grid.collision.collisionCheck = false;
        AstarPath.active.Scan();

        var a = Unit("A", 7.5f, 10.5f);
        var b = Unit("B", 12.5f, 10.5f);
        AvoidanceManager.Initialize();
        var agentA = AvoidanceManager.Instance.AddAgent(a, 3);
        var agentB = AvoidanceManager.Instance.AddAgent(b, 3);
        AvoidanceManager.Instance.UpdateAgents();

        Assert.Equal((uint)agentA.Tag, TagAt(5.5f, 10.5f));
        Assert.Equal((uint)agentB.Tag, TagAt(14.5f, 10.5f));
        Assert.NotEqual(agentA.Tag, agentB.Tag);
        Assert.Equal(2u, TagAt(10.5f, 10.5f));
        Assert.Equal(0u, TagAt(10.5f, 17.5f));

        AvoidanceManager.Instance.RemoveAgent(agentA);
        AvoidanceManager.Instance.UpdateAgents();

        Assert.Equal(0u, TagAt(5.5f, 10.5f));
        Assert.Equal((uint)agentB.Tag, TagAt(10.5f, 10.5f));

        AvoidanceManager.Instance.Dispose();
        Object.Destroy(a);
        Object.Destroy(b);
        Object.Destroy(host);
        Engine.Frame();
    }
}
