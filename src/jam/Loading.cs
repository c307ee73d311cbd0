using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
    public Text load;
    public GameObject options;

	// Use this for initialization
	void Start () {
	    // lang 0 is English and 1 Japanese; other values leave the text as it is.
	    if(options.GetComponent<Options>().lang == 0)
        {
        load.text = "Loading...";
        }
        if (options.GetComponent<Options>().lang == 1)
        {
            load.text = "ファイルの読み込み...";
        }
        // The main scene is requested straight from Start.
        Application.LoadLevel("main");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
