// Small working replacement for PolyNav's map: obstacle polygons whose corners form the graph the game's AStar searches.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
    // Corners are placed this far outside their obstacle so that paths clear it.
    private const float CornerOffset = 0.1f;

    // World-space polygons (any winding) set by the scene builder.
    public List<Vector2[]> obstacles = new List<Vector2[]>();

    public class PathNode : IHeapItem<PathNode>
    {
        public Vector2 pos;
        public List<int> links = new List<int>();
        public float gCost;
        public float hCost;
        public PathNode parent;
        private int heapIndex;

        public PathNode(Vector2 pos)
        {
            this.pos = pos;
        }

        int IHeapItem<PathNode>.heapIndex
        {
            get { return heapIndex; }
            set { heapIndex = value; }
        }

        // The heap puts the node that compares highest first: the lowest f, then the lowest h.
        int IComparable<PathNode>.CompareTo(PathNode other)
        {
            int compare = (gCost + hCost).CompareTo(other.gCost + other.hCost);
            if (compare == 0)
            {
                compare = hCost.CompareTo(other.hCost);
            }
            return -compare;
        }
    }

    // Calls back with the waypoints from start to end, or null when end is inside an obstacle or cannot be reached.
    public void FindPath(Vector2 start, Vector2 end, Action<Vector2[]> callback)
    {
        if (InsideObstacle(end))
        {
            callback(null);
            return;
        }
        if (CanSee(start, end))
        {
            callback(new Vector2[] { start, end });
            return;
        }

        // A fresh graph per request, so every node starts with no cost and no parent, and a search still
        // waiting to report keeps its own.
        List<PathNode> allNodes = new List<PathNode>();
        foreach (Vector2[] polygon in obstacles)
        {
            AddCorners(polygon, allNodes);
        }
        PathNode startNode = new PathNode(start);
        PathNode endNode = new PathNode(end);
        allNodes.Add(startNode);
        allNodes.Add(endNode);
        int endIndex = allNodes.Count - 1;
        for (int i = 0; i < endIndex; i++)
        {
            for (int j = i + 1; j < endIndex; j++)
            {
                if (CanSee(allNodes[i].pos, allNodes[j].pos))
                {
                    allNodes[i].links.Add(j);
                    allNodes[j].links.Add(i);
                }
            }
            if (CanSee(allNodes[i].pos, end))
            {
                allNodes[i].links.Add(endIndex);
            }
        }
        StartCoroutine(AStar.CalculatePath(startNode, endNode, allNodes, callback));
    }

    // Adds a node outside each convex corner of the polygon that lies in no obstacle.
    private void AddCorners(Vector2[] polygon, List<PathNode> nodes)
    {
        float winding = 0f;
        for (int i = 0; i < polygon.Length; i++)
        {
            winding += Cross(polygon[i], polygon[(i + 1) % polygon.Length]);
        }
        for (int i = 0; i < polygon.Length; i++)
        {
            Vector2 prev = polygon[(i + polygon.Length - 1) % polygon.Length];
            Vector2 corner = polygon[i];
            Vector2 next = polygon[(i + 1) % polygon.Length];
            if (Cross(corner - prev, next - corner) * winding <= 0f)
            {
                continue;
            }
            Vector2 outward = (prev - corner).normalized + (next - corner).normalized;
            Vector2 pos = corner - outward.normalized * CornerOffset;
            if (!InsideObstacle(pos))
            {
                nodes.Add(new PathNode(pos));
            }
        }
    }

    // Two points see each other when their segment crosses no obstacle edge and does not run through an obstacle.
    private bool CanSee(Vector2 a, Vector2 b)
    {
        foreach (Vector2[] polygon in obstacles)
        {
            for (int i = 0; i < polygon.Length; i++)
            {
                if (Crosses(a, b, polygon[i], polygon[(i + 1) % polygon.Length]))
                {
                    return false;
                }
            }
            if (Inside((a + b) * 0.5f, polygon))
            {
                return false;
            }
        }
        return true;
    }

    private bool InsideObstacle(Vector2 point)
    {
        foreach (Vector2[] polygon in obstacles)
        {
            if (Inside(point, polygon))
            {
                return true;
            }
        }
        return false;
    }

    private static bool Inside(Vector2 point, Vector2[] polygon)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            Vector2 a = polygon[i];
            Vector2 b = polygon[j];
            if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    private static bool Crosses(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        return Cross(b - a, c - a) * Cross(b - a, d - a) < 0f && Cross(d - c, a - c) * Cross(d - c, b - c) < 0f;
    }

    private static float Cross(Vector2 a, Vector2 b)
    {
        return a.x * b.y - a.y * b.x;
    }
}
