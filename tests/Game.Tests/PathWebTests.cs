using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PathWebTests
{
    public PathWebTests()
    {
        GameStart.UseOwnDataFolder("PathWebTests");
    }

    // A web of nodes under one object, each naming only some of its neighbours (the scene's one-way links); a long
    // way round A-B-C-D and a shortcut A-E-D, with its lines (one per link) and start/target boxes shown.
    [Fact]
    public void TheWebLinksNeighboursBothWaysAndFindsTheShortestNodePathDrawingIt()
    {
        Runner.Reset();
        GameObject root = new GameObject("Path Web");
        root.SetActive(false);
        PathWeb web = root.AddComponent<PathWeb>();
        web.nodes = new List<PathNode>();
        web.showLines = true;
        web.lineMaterial = new Material(Shader.Find("Standard"));
        Dictionary<string, PathNode> node = new Dictionary<string, PathNode>();
        foreach (var p in new[] { ("A", 0f, 0f), ("B", 0f, 10f), ("C", 10f, 10f), ("D", 10f, 0f), ("E", 5f, -2f) })
        {
            PathNode n = GameHost.Scenes.Child<PathNode>(p.Item1, root.transform);
            n.transform.position = new Vector3(p.Item2, 0, p.Item3);
            n.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            n.neighborDistances = new float[0];
            node[p.Item1] = n;
        }
        node["A"].neighbors = new[] { node["B"], node["E"] };
        node["B"].neighbors = new[] { node["C"] };
        node["C"].neighbors = new[] { node["D"] };
        node["D"].neighbors = new PathNode[0];
        node["E"].neighbors = new[] { node["D"] };
        root.SetActive(true);
        Runner.Frame();

        Assert.Contains(node["A"], node["E"].neighbors);
        Assert.Contains(node["C"], node["D"].neighbors);
        List<PathNode> path = web.FindPath(node["D"], node["A"]);
        Assert.Equal("DEA", string.Concat(path.Select(n => n.name)));

        web.start = node["B"];
        web.target = node["E"];
        web.findTrigger = true;
        node["A"].gameObject.SetActive(false);
        Runner.Frame();
        Assert.Equal("BCDE", string.Concat(web.result.Select(n => n.name)));
        Assert.Equal(5, root.GetComponentsInChildren<NodeLine>().Length);
        Assert.Equal(Color.green, node["B"].GetComponent<MeshRenderer>().material.color);
        Assert.Empty(GameStart.Exceptions);
    }
}
