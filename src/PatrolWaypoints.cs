/*
 * Sends the agent around WPoints in order, loops back to the first point, and advances whenever a
 * destination is reached or rejected as invalid.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(PolyNavAgent))]
public class PatrolWaypoints : MonoBehaviour {
	private PolyNavAgent _agent;
	public List<Vector2> WPoints = new List<Vector2>();
	
	/// <summary>
	/// Starting at -1 makes the first MoveNext target index 0.
	/// </summary>
	private int currentIndex = -1;
	
	public PolyNavAgent agent{
		get{
			if(_agent == null){
				_agent = GetComponent<PolyNavAgent>();
			}
			return _agent;
		}
	}

	void OnEnable(){
		agent.OnDestinationReached += MoveNext;
		agent.OnDestinationInvalid += MoveNext;
	}

	void OnDisable(){
		agent.OnDestinationReached -= MoveNext;
		agent.OnDestinationInvalid -= MoveNext;
	}

	void Start(){
		if(WPoints.Count > 0){
			MoveNext();
		}
	}

	void MoveNext(){
		// Repeat wraps the index; with three points, 2 + 1 becomes 0.
		currentIndex = (int)Mathf.Repeat(currentIndex + 1, WPoints.Count);
		agent.SetDestination(WPoints[currentIndex]);
	}

	void OnDrawGizmosSelected(){
		for(int i = 0; i < WPoints.Count; i++){
			Gizmos.DrawSphere(WPoints[i],0.1f);
		}
	}
}
