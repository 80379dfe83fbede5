// Small working replacement for PolyNav's agent: asks the map for a path and walks it at maxSpeed.
using System;
using UnityEngine;

public class PolyNavAgent : MonoBehaviour
{
    public float maxSpeed = 3.5f;
    public PolyNav2D map;

    public event Action OnDestinationReached;
    public event Action OnDestinationInvalid;

    private Vector2[] path;
    private int pathIndex;
    private int lastRequest;
    private int followedRequest;

    // The path arrives at once or a frame later; until then the agent keeps to its old path.
    public void SetDestination(Vector2 goal)
    {
        if (map == null)
        {
            map = FindObjectOfType<PolyNav2D>();
        }
        int request = ++lastRequest;
        map.FindPath(transform.position, goal, delegate(Vector2[] waypoints) { OnPathFound(request, waypoints); });
    }

    private void OnPathFound(int request, Vector2[] waypoints)
    {
        // A reply older than the path being walked is dropped.
        if (request < followedRequest)
        {
            return;
        }
        followedRequest = request;
        path = waypoints;
        pathIndex = 1;
        if (path == null && OnDestinationInvalid != null)
        {
            OnDestinationInvalid();
        }
    }

    private void Update()
    {
        if (path == null)
        {
            return;
        }
        Vector2 position = transform.position;
        float step = maxSpeed * Time.deltaTime;
        while (pathIndex < path.Length)
        {
            Vector2 toNext = path[pathIndex] - position;
            float distance = toNext.magnitude;
            if (distance > step)
            {
                position = position + toNext * (step / distance);
                break;
            }
            position = path[pathIndex];
            step -= distance;
            pathIndex++;
        }
        transform.position = new Vector3(position.x, position.y, transform.position.z);
        if (pathIndex >= path.Length)
        {
            path = null;
            if (OnDestinationReached != null)
            {
                OnDestinationReached();
            }
        }
    }
}
