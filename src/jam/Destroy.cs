using UnityEngine;

public class Destroy : MonoBehaviour {
    public float time;

	// Use this for initialization
	void Start () {
       // Schedules removal of this object time seconds after it first starts.
       Destroy(this.gameObject, time);
	}
}
