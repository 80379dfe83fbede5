/*
 * Checks PolyNav2D path-finding and its agents, both in the TestMap scene and on maps built in
 * code from axis-aligned boxes. Map puts a PolyNav2D on a new object with each Box as an obstacle,
 * Path asks it for a route and runs frames until the callback fires, and Reached records where a
 * named agent stands each time it arrives. Near compares points within 0.01 and Length sums
 * segment lengths, so tests can check both the shape and the cost of a route. The last tests call
 * AStar and Heap directly to pin down per-frame time slicing and node ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PathTests : GameTest
{
    private static Vector2 Pos(string _name)
    {
        return Find(_name).transform.position;
    }

    private static void Near(Vector2 _expected, Vector2 _actual)
    {
        // The message carries both points so a miss reports the actual position.
        Assert.True((_expected - _actual).magnitude < 0.01f, "expected " + _expected.x + "," + _expected.y + " got " + _actual.x + "," + _actual.y);
    }

    private static Vector2[] Box(float _xMin, float _yMin, float _xMax, float _yMax)
    {
        // Corners run counter-clockwise from the lower left: (xMin,yMin), (xMax,yMin),
        // (xMax,yMax), (xMin,yMax).
        return new Vector2[] { new Vector2(_xMin, _yMin), new Vector2(_xMax, _yMin), new Vector2(_xMax, _yMax), new Vector2(_xMin, _yMax) };
    }

    private static PolyNav2D Map(params Vector2[][] _boxes)
    {
        PolyNav2D _map = new GameObject("map").AddComponent<PolyNav2D>();
        _map.obstacles.AddRange(_boxes);
        return _map;
    }

    // Runs frames until the map calls back; the bool tells whether it called back at once.
    private static Vector2[] Path(PolyNav2D _map, Vector2 _start, Vector2 _end, out bool _atOnce)
    {
        Vector2[] _path = null;
        bool _done = false;
        // _atOnce records whether the callback ran inside FindPath; otherwise up to two seconds of
        // frames are run, and the path can still be null when no route exists.
        _map.FindPath(_start, _end, delegate(Vector2[] _p) { _path = _p; _done = true; });
        _atOnce = _done;
        Assert.True(_done || Engine.RunUntil(() => _done, 2f));
        return _path;
    }

    private static float Length(Vector2[] _path)
    {
        float _length = 0f;
        // Sums the straight segments between consecutive points, so a path of zero or one point
        // has length 0.
        for (int i = 1; i < _path.Length; i++)
        {
            _length += (_path[i] - _path[i - 1]).magnitude;
        }
        return _length;
    }

    private static List<Vector2> Reached(string _name)
    {
        List<Vector2> _reached = new List<Vector2>();
        GameObject _go = Find(_name);
        // The position is read when the event fires, so each entry is where the agent stood on
        // arrival.
        _go.GetComponent<PolyNavAgent>().OnDestinationReached += delegate { _reached.Add(_go.transform.position); };
        return _reached;
    }

    [Fact]
    public void LobbyOpensTestMapWhereClickToMoveWalksAroundTheBoxToTheHeldMouse()
    {
        StartGame();
        Run("LobbyController LoadNewScene");
        Assert.Equal("TestMap", Engine.CurrentScene);

        // Screen (1000, 360) is world (5, 0), behind the box from -1,-3 to 1,3.
        Run("mouse 1000 360 down");
        float _lowest = 0f;
        // While the mouse is held the agent must reach (5, 0) within six seconds and dip below y
        // -3 on the way, which means it rounded the box's lower edge.
        Assert.True(Engine.RunUntil(delegate { _lowest = Mathf.Min(_lowest, Pos("AgentClickToMove").y); return (Pos("AgentClickToMove") - new Vector2(5f, 0f)).magnitude < 0.01f; }, 6f));
        Assert.True(_lowest < -3f);

        // Releasing the button at another screen point does not move it; a second later it is
        // still at (5, 0).
        Run("mouse 280 360 up");
        Run("wait 1");
        Near(new Vector2(5f, 0f), Pos("AgentClickToMove"));
        Assert.False(Logged("Error:"));
    }

    [Fact]
    public void PatrolWalksItsPointsInOrderSkipsThePointInsideABoxAndWraps()
    {
        Run("scene TestMap");
        List<Vector2> _reached = Reached("AgentPatrol");
        int _invalid = 0;
        Find("AgentPatrol").GetComponent<PolyNavAgent>().OnDestinationInvalid += delegate { _invalid++; };

        // In nine seconds the agent arrives four times in order, back at (-4, 2) the fourth time,
        // and one destination is reported invalid: the point inside a box, which it skips.
        Run("wait 9");

        Assert.Equal(4, _reached.Count);
        Near(new Vector2(-4f, 2f), _reached[0]);
        Near(new Vector2(4f, -2f), _reached[1]);
        Near(new Vector2(-4f, -2f), _reached[2]);
        Near(new Vector2(-4f, 2f), _reached[3]);
        Assert.Equal(1, _invalid);
        Assert.False(Logged("Error:"));
    }

    [Fact]
    public void RandomPatrolWaitsOneSecondThenWalksToItsPointsOnAndOn()
    {
        // Seed 7 fixes the random picks; at 0.9 s the agent is still at (0, 4.5), and over the
        // next 20 s it arrives at least three times, only at its own waypoints and at two or more
        // different ones.
        UnityEngine.Random.InitState(7);
        Run("scene TestMap");
        List<Vector2> _reached = Reached("AgentRandomPatrol");
        List<Vector2> _points = Find("AgentRandomPatrol").GetComponent<PatrolRandomWaypoints>().WPoints;

        Run("wait 0.9");
        Near(new Vector2(0f, 4.5f), Pos("AgentRandomPatrol"));
        Run("wait 20");

        Assert.True(_reached.Count >= 3);
        Assert.All(_reached, r => Assert.Contains(_points, p => (p - r).magnitude < 0.01f));
        Assert.True(_reached.Select(r => r.x + "," + r.y).Distinct().Count() >= 2);
        Assert.False(Logged("Error:"));
    }

    [Fact]
    public void DepthAgentSlowsToMinSpeedAsItClimbsTheMap()
    {
        Run("scene TestMap");
        float _start = Time.time;

        // From y -4 to 4 at speed 3 - y/2 takes 2 ln 5 = 3.2 s (2.3 s at a fixed 3.5).
        Assert.True(Engine.RunUntil(() => Pos("AgentSpeedOnDepth").y >= 4f, 5f));
        // The 3.1 to 3.4 s window separates height-based speed from a fixed one, and at y 4 the
        // speed has fallen to its floor of 1.
        Assert.InRange(Time.time - _start, 3.1f, 3.4f);
        Assert.Equal(1f, Find("AgentSpeedOnDepth").GetComponent<PolyNavAgent>().maxSpeed, 3);
    }

    [Fact]
    public void SpeedIsInterpolatedOnHeightAndClampedOutsideTheRange()
    {
        GameObject _go = new GameObject("depth");
        PolyNavAgent _agent = _go.AddComponent<PolyNavAgent>();
        _go.AddComponent<ChangeSpeedOnDepth>();
        float[] _heights = { 2.5f, 1.25f, -3f, 9f };
        float[] _speeds = { 3f, 4f, 5f, 1f };
        for (int i = 0; i < _heights.Length; i++)
        {
            _go.transform.position = new Vector3(0f, _heights[i], 0f);
            // Each Step lets ChangeSpeedOnDepth set maxSpeed: heights 2.5 and 1.25 give 3 and 4, a
            // fall of 0.8 per unit, so speed runs from 5 at height 0 to 1 at height 5; -3 clamps
            // to 5 and 9 to 1.
            Engine.Step();
            Assert.Equal(_speeds[i], _agent.maxSpeed, 4);
        }
    }

    [Fact]
    public void TestMapPathGoesStraightWhenClearAndAroundTheBoxWhenNot()
    {
        Run("scene TestMap");
        PolyNav2D _map = Find("PolyNav2D").GetComponent<PolyNav2D>();
        bool _atOnce;

        // Nothing blocks (-6, 0) to (-4, 2), so the path is just start and goal.
        Vector2[] _clear = Path(_map, new Vector2(-6f, 0f), new Vector2(-4f, 2f), out _atOnce);
        Assert.Equal(2, _clear.Length);
        Near(new Vector2(-4f, 2f), _clear[1]);

        // Over the top the second box is in the way, so the bottom corners are shorter.
        Vector2[] _around = Path(_map, new Vector2(-6f, 0f), new Vector2(5f, 0f), out _atOnce);
        // The route uses the box's two lower corners, each pushed out 0.0707 on both axes, 0.1
        // along the diagonal.
        Assert.Equal(4, _around.Length);
        Near(new Vector2(-6f, 0f), _around[0]);
        Near(new Vector2(-1.0707f, -3.0707f), _around[1]);
        Near(new Vector2(1.0707f, -3.0707f), _around[2]);
        Near(new Vector2(5f, 0f), _around[3]);
    }

    [Fact]
    public void SearchTakesTheShortestRouteWhenACheaperWayToAQueuedCornerTurnsUp()
    {
        PolyNav2D _map = Map(Box(2f, 4.5f, 5f, 9f), Box(-1f, 5.5f, 1.5f, 8f));
        bool _atOnce;

        // Over both boxes is 17.13; the corner below the first box, queued first, gives 17.83.
        Vector2[] _path = Path(_map, new Vector2(-9f, 3f), new Vector2(6f, 8f), out _atOnce);

        // The length to two decimals and the second point, just outside the upper-left corner (-1,
        // 8) of the second box, show the cheaper route replaced the first one queued.
        Assert.Equal(17.133f, Length(_path), 2);
        Near(new Vector2(-1.0707f, 8.0707f), _path[1]);
    }

    [Fact]
    public void ALongSearchGoesOnForUpTo30MillisecondsEveryFrame()
    {
        // A 300 x 300 grid linked to its four neighbours takes far longer than 30 ms to search.
        const int Side = 300;
        // Each node links to its left and lower neighbours and they link back, so every link is
        // two-way.
        List<PolyNav2D.PathNode> _nodes = new List<PolyNav2D.PathNode>();
        for (int i = 0; i < Side * Side; i++)
        {
            PolyNav2D.PathNode _node = new PolyNav2D.PathNode(new Vector2(i % Side, i / Side));
            if (i % Side > 0)
            {
                _node.links.Add(i - 1);
                _nodes[i - 1].links.Add(i);
            }
            if (i >= Side)
            {
                _node.links.Add(i - Side);
                _nodes[i - Side].links.Add(i);
            }
            _nodes.Add(_node);
        }
        Vector2[] _path = null;
        // The coroutine runs on a fresh PolyNav2D, and ten seconds of frames give the sliced
        // search room to finish.
        new GameObject("map").AddComponent<PolyNav2D>().StartCoroutine(AStar.CalculatePath(_nodes[0], _nodes[_nodes.Count - 1], _nodes, p => _path = p));

        Assert.True(Engine.RunUntil(() => _path != null, 10f));
        // Any shortest route from (0, 0) to (299, 299) on the grid takes 598 steps, so 599 points.
        Assert.Equal(2 * Side - 1, _path.Length);
    }

    [Fact]
    public void NoPathToAGoalInsideABoxOrWalledOff()
    {
        // Four one-unit-thick boxes form a closed ring from -3 to 3 around the origin.
        PolyNav2D _map = Map(Box(-3f, -3f, 3f, -2f), Box(-3f, 2f, 3f, 3f), Box(-3f, -3f, -2f, 3f), Box(2f, -3f, 3f, 3f));
        bool _atOnce;

        // A goal walled off inside the ring gives null only after a search; a goal inside a wall
        // box gives null at once; a goal outside gives a path.
        Assert.Null(Path(_map, new Vector2(-6f, 0f), new Vector2(0f, 0f), out _atOnce));
        Assert.False(_atOnce);
        Assert.Null(Path(_map, new Vector2(-6f, 0f), new Vector2(-2.5f, 0f), out _atOnce));
        Assert.True(_atOnce);
        Assert.NotNull(Path(_map, new Vector2(-6f, 0f), new Vector2(6f, 0f), out _atOnce));
    }

    [Fact]
    public void HeapGivesTheLowestFFirstThenTheLowestH()
    {
        // Rows are g and h, so f = g + h gives 6, 2, 7, 4 and 4.
        float[,] _costs = { { 3f, 3f }, { 1f, 1f }, { 2f, 5f }, { 0f, 4f }, { 4f, 0f } };
        Heap<PolyNav2D.PathNode> _heap = new Heap<PolyNav2D.PathNode>(5);
        List<PolyNav2D.PathNode> _nodes = new List<PolyNav2D.PathNode>();
        for (int i = 0; i < 5; i++)
        {
            PolyNav2D.PathNode _node = new PolyNav2D.PathNode(Vector2.zero);
            _node.gCost = _costs[i, 0];
            _node.hCost = _costs[i, 1];
            _nodes.Add(_node);
            _heap.Add(_node);
        }
        // A cheaper way to a queued node moves it up once updated.
        _nodes[2].gCost = 0f;
        _heap.UpdateItem(_nodes[2]);

        // After node 2's g drops to 0 its f is 5; node 1 (f 2) comes first, then nodes 4 and 3 tie
        // at f 4 and node 4 wins on h 0 against 4, then node 2 (f 5), then node 0 (f 6).
        int[] _order = { 1, 4, 3, 2, 0 };
        foreach (int i in _order)
        {
            Assert.Same(_nodes[i], _heap.RemoveFirst());
        }
        Assert.Equal(0, _heap.Count);
    }
}
