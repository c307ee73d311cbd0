/*
 * A pickup that restores health (type 1) or ammo (type 2) when the player touches it, then
 * respawns. On a pickup it hides by turning off its collider and renderer. The GameObject stays
 * active, so Update keeps running and counts respawnTime before showing the box again.
 */
using UnityEngine;

public class HealthBox : MonoBehaviour {
    public float timer;
    public int type = 1;
    public int value = 25;
    public float respawnTime = 30f;
    public bool alive = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
        // The timer runs only while the box is hidden, and it is zeroed when the box returns, so
        // every respawn waits the full time.
        if(alive == false)
        {
            timer += Time.deltaTime;
        }
        if(timer >= respawnTime && alive == false)
        {
            Enable();
            alive = true;
            timer = 0;
        }
	}

    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "Player")
        {
            // Health is capped at 100. For example, 90 + 25 gives 115, which is clamped to 100. A
            // type other than 1 or 2 does nothing and the box stays visible.
            if(type == 1)
            {
                col.gameObject.GetComponentInChildren<Player>().health += value;
                if (col.gameObject.GetComponentInChildren<Player>().health > 100)
                {
                    col.gameObject.GetComponentInChildren<Player>().health = 100;
                }
                Disable();
                alive = false;
            }
            if (type == 2)
            {
                // Clips are capped at 20 and grenades are set back to 3 rather than added to.
                col.gameObject.GetComponentInChildren<Player>().Clips += value;
                col.gameObject.GetComponentInChildren<Player>().Grenades = 3;
                if (col.gameObject.GetComponentInChildren<Player>().Clips > 20)
                { col.gameObject.GetComponentInChildren<Player>().Clips = 20; }
                Disable();
                alive = false;
            }
        }
    }

    void Enable()
    {
        gameObject.GetComponent<BoxCollider>().enabled = true;
        gameObject.GetComponent<MeshRenderer>().enabled = true;
    }

    void Disable()
    {
        gameObject.GetComponent<BoxCollider>().enabled = false;
        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }
}
