using UnityEngine;

/// <summary>
/// A traffic light: its state, set in the scene, and which side of it the player is on.
/// </summary>
public class TrafficLights : MonoBehaviour {

	public bool redON;

	/// <summary>
	/// True when the position lies ahead of the light along its facing, that is, the vehicle went
	/// past the light rather than backing out of its trigger.
	/// </summary>
	public bool CheckPlayerPosition(Vector3 playerPosition) {
		return Vector3.Dot(transform.forward, playerPosition - transform.position) > 0;
	}
}
