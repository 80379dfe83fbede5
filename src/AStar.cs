/*
 * Runs an A* search over PolyNav2D path nodes as a Unity coroutine, spreads the work across
 * frames, and hands the resulting point path, or null, to a callback. Each node stores its own
 * gCost, hCost and parent. The search overwrites these values, and RetracePath then follows the
 * parent links back from the goal. Straight-line distance is used both as the step cost and as the
 * heuristic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal static class AStar {

	public static IEnumerator CalculatePath(PolyNav2D.PathNode startNode, PolyNav2D.PathNode endNode, List<PolyNav2D.PathNode> allNodes, System.Action<Vector2[]> callback) {
		var sw = new Stopwatch();
		// The stopwatch restarts after each yield, so the search runs up to 30 ms a frame.
		sw.Start();
			
		var openList = new Heap<PolyNav2D.PathNode>(allNodes.Count);
		var closedList = new HashSet<PolyNav2D.PathNode>();
		bool success = false;
		openList.Add(startNode);

		while(openList.Count > 0) {
			PolyNav2D.PathNode currentNode = openList.RemoveFirst();
			closedList.Add(currentNode);
				
			if(currentNode == endNode) {
				sw.Stop();
				success = true;
				break;
			}
				
			List<int> linkIndeces = currentNode.links;
					
			for(int i = 0; i < linkIndeces.Count; i++) {
				PolyNav2D.PathNode neighbour = allNodes[ linkIndeces[i] ];
				if(closedList.Contains(neighbour)) {
					continue;
				}

				float newCostToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour);
				// A node that is not yet in the open list always gets fresh costs, so a gCost left
				// over from an earlier search never blocks it.
				if(newCostToNeighbour < neighbour.gCost || !openList.Contains(neighbour) ) {
					neighbour.gCost = newCostToNeighbour;
					neighbour.hCost = GetDistance(neighbour, endNode);
					neighbour.parent = currentNode;
					if(!openList.Contains(neighbour)) {
						openList.Add(neighbour);
					}
					// After a cost drops, the heap has to be re-sorted so that RemoveFirst keeps
					// returning the cheapest node.
					openList.UpdateItem(neighbour);
				}
			}
				
			if (sw.ElapsedMilliseconds > 30) {
				yield return null;
				sw.Restart();
			}
		}
  
		// This extra yield makes the callback run at least one frame after the coroutine starts,
		// even when the search finishes inside the first time slice.
		yield return null;

		if (success) {
			callback(RetracePath(startNode, endNode));
		}
		else {
			callback(null);
		}
	}
		
	/// <summary>
	/// Walks parent links back from endNode and then reverses them; when start and end are the same
	/// node, the path is just that one point.
	/// </summary>
	static Vector2[] RetracePath(PolyNav2D.PathNode startNode, PolyNav2D.PathNode endNode) {
		var nodePath = new List<Vector2>();
		
		PolyNav2D.PathNode currentNode = endNode;
		
		while(currentNode != startNode) {
			nodePath.Add(currentNode.pos);
			currentNode = currentNode.parent;
		}	
		nodePath.Add(startNode.pos);
		nodePath.Reverse();

		return nodePath.ToArray();
	}  

	static float GetDistance(PolyNav2D.PathNode a, PolyNav2D.PathNode b) {
		return (a.pos - b.pos).magnitude;
	}
}
