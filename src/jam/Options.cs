using UnityEngine;

/// <summary>
/// Holds the language index the other scripts read: 0 English, 1 Japanese.
/// </summary>
public class Options : MonoBehaviour {
    public int lang;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {

    }
}
