/*
 * Acts as a timed grenade. Update counts game time from creation and calls Explode once delay
 * seconds have passed. Explode pushes every nearby rigidbody, kills every enemy within range,
 * spawns the effect and destroys itself, so it only goes off once.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
    public int delay = 4;
    public int radius = 5;
    public float force = 25f;
    public GameObject explosion;
    float Timer;
    Collider[] hcol; GameObject[] enem;
    RaycastHit hit;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	if (Timer >= delay)
        {
            Explode();
        }
    Timer += Time.deltaTime;
	}

    void Explode()
    {
        enem = GameObject.FindGameObjectsWithTag("Enemy");
        // Any collider in the sphere that has a rigidbody is made non-kinematic before the force,
        // so frozen bodies such as enemy ragdoll parts can move.
        hcol = Physics.OverlapSphere(transform.position, radius);
        foreach(Collider a in hcol)
        {
            if(a.GetComponent<Rigidbody>() != null)
            {
                a.GetComponent<Rigidbody>().isKinematic = false;
            a.GetComponent<Rigidbody>().AddExplosionForce(force, gameObject.transform.position, radius);
            }
        }
        foreach (GameObject a in enem)
        {
            // Enemies are found by tag and distance, not by collider. With radius 5, anything
            // within 6 units dies.
            if(Vector3.Distance(gameObject.transform.position, a.transform.position) <= radius+1)
            {
                a.GetComponent<Enemy>().Die(hit);
            }
        }
        Instantiate(explosion, gameObject.transform.position, gameObject.transform.rotation);
        Destroy(this.gameObject);
    }
}
