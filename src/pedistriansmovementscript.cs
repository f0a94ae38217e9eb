using UnityEngine;

/// <summary>
/// Walks a pedestrian forward at speed units a second; LevelManager1.StartAnim sets speed.
/// </summary>
public class pedistriansmovementscript : MonoBehaviour {

	public float speed;

	// Update is called once per frame
	void Update () {
		transform.position += transform.forward * (speed * Time.deltaTime);
	}
}
