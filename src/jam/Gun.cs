using UnityEngine;

public class Gun : MonoBehaviour {
    public GameObject flash;
    public GameObject outPoint;
    GameObject flash2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Shoot()
    {
        flash2 = Instantiate(flash, outPoint.transform.position, outPoint.transform.rotation) as GameObject;
        // The flash is parented to the muzzle so it follows the gun while it lasts.
        flash2.transform.parent = outPoint.transform;
    }
}
