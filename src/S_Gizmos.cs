/*
 * Component whose start, per-frame and gizmo-drawing hooks all do nothing.
 */
using UnityEngine;

public class S_Gizmos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDrawGizmos() {
	}

}
