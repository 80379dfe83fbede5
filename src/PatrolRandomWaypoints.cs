/*
 * Keeps the agent wandering between randomly chosen points in WPoints, picking a new one whenever
 * a destination is reached or found invalid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[RequireComponent(typeof(PolyNavAgent))]
public class PatrolRandomWaypoints : MonoBehaviour {
	private PolyNavAgent _agent;
	public List<Vector2> WPoints = new List<Vector2>();
		
	public PolyNavAgent agent{
		get{
			if(!_agent){
				_agent = GetComponent<PolyNavAgent>();
			}
			return _agent;
		}
	}

	void OnEnable(){
		agent.OnDestinationReached += MoveRandom;
		agent.OnDestinationInvalid += MoveRandom;
	}

	void OnDisable(){
		agent.OnDestinationReached -= MoveRandom;
		agent.OnDestinationInvalid -= MoveRandom;
	}

	IEnumerator Start(){
		// The first move begins one second after Start; with no points, the agent stays idle.
		yield return new WaitForSeconds(1);
		if(WPoints.Count > 0){
			MoveRandom();
		}
	}

	void MoveRandom(){
		// The upper bound is exclusive, so any index can come up, including the one just visited.
		agent.SetDestination(WPoints[Random.Range(0,WPoints.Count)]);
	}

	void OnDrawGizmosSelected(){
		for(int i = 0; i < WPoints.Count; i++){
			Gizmos.DrawSphere(WPoints[i],0.05f);
		}
	}
}
