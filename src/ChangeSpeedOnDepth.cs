/*
 * Each frame sets the agent's maxSpeed from its height: maxSpeed at or below minY, falling
 * linearly to minSpeed at or above maxY.
 */
using UnityEngine;

public class ChangeSpeedOnDepth : MonoBehaviour {
	public float maxSpeed = 5f;
	public float maxY = 5f;
	public float minSpeed = 1f;
	public float minY;

	private PolyNavAgent _agent;
	private PolyNavAgent agent{
		get{
			if(_agent){
				return _agent;
			}
			else{
				return _agent = GetComponent<PolyNavAgent>();
			}
		}
	}

	void Update () {
		float progress = Mathf.InverseLerp(minY, maxY, transform.position.y);
		agent.maxSpeed = Mathf.Lerp(maxSpeed, minSpeed, progress);
	}
}
