/*
 * Spawns enemies at random points on a timer while the count of objects tagged Enemy is at most
 * maxEnemies. Only x and z are randomised, so y stays at its default of 0.
 */
using UnityEngine;

public class Spawn : MonoBehaviour {
    public GameObject enemy;
    public float min, max;
    public float rate = 5f;
    public GameObject[] Enemies;
    float timer;
    Vector3 Spawnpoint;
    public int maxEnemies = 300;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {
        Enemies = GameObject.FindGameObjectsWithTag("Enemy");
        if (timer >= rate && Enemies.Length <= maxEnemies)
        {
            Spawnpoint.x = Random.Range(min, max);
            Spawnpoint.z = Random.Range(min, max);

            Instantiate(enemy, Spawnpoint, transform.rotation);
            // The timer resets only after a spawn. While the cap is reached it keeps growing, so a
            // spawn happens right away once the count drops.
            timer = 0f;
        }
    timer += Time.deltaTime;
    }
}
