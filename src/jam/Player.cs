/*
 * Drives the player: HUD text, pausing, shooting, reloading, grenades, taking damage and death.
 * Update refreshes the HUD and handles input only while alive. Enemies call Damage, which triggers
 * Die at zero health. Die slows time and turns the body into a physics object, and after that the
 * Submit button reloads the level. The console input runs cheat commands through Console, which
 * also closes the console and resumes time. The Options component on the options object picks
 * English (0) or Japanese (1) text; any other value leaves the text untouched.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Player : MonoBehaviour
{
    public int health = 100;
    public int score;
    public Text healthTxt, death, scoreTxt, continueTxt;
    public GameObject options;
    RaycastHit hit;
    public bool alive = true, paused = false;
    public AudioSource audioSource;
    public AudioClip deathMusic;
    public Canvas console;
    public InputField cInput;
    public Text debugTxt, ammoTxt;
    /// <summary>
    /// cClip is the loaded magazine of 12. Clips is the number of spare magazines.
    /// </summary>
    public int cClip = 12, Clips = 10, Grenades = 3;
    public GameObject grenade;
    GameObject g2;
    bool consoleActive;
    Vector3 grenadeSpawn;

    // Use this for initialization
    void Start()
    {
        if (options.GetComponent<Options>().lang == 0)
        {
            healthTxt.text = "Health: " + health + "%";//////////////Health////////////////
            scoreTxt.text = "Score: " + score;//////////////////////Score/////////////////////
            ammoTxt.text = Grenades + " " + cClip + "/" + Clips;           //////////////Ammo Counter///////
        }
        if (options.GetComponent<Options>().lang == 1)
        {
            healthTxt.text = "健康: " + health + "%";//////////////Health////////////////
            scoreTxt.text = "ポイント:" + score;//////////////////////Score/////////////////////
            ammoTxt.text = Grenades + " " + cClip + "/" + Clips;           //////////////Ammo Counter///////
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape works even after death. It freezes time with timeScale 0 and frees the cursor,
        // and pressing it again undoes both.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (paused == false)
            {
                Debug.Log("paused");
                Time.timeScale = 0;
                MouseRemove.Toggle();
                paused = true;
            }
            else
            {
                Time.timeScale = 1;
                MouseRemove.Toggle();
                paused = false;
            }
        }
        // Reloads the current scene to restart. Time is set back to 1 first, because Die left it
        // at 0.25.
        if (alive == false && Input.GetButtonDown("Submit"))
        {
            Time.timeScale = 1f;
            Application.LoadLevel(Application.loadedLevel);
        }
        if (alive == true)
        {
            // Opening the console freezes time and sets paused, which blocks firing; Console() is
            // what hides it and resumes time.
            if (Input.GetKeyDown(KeyCode.C))
            {
                
                    if (consoleActive == true)
                    {
                        Time.timeScale = 1;
                        console.gameObject.SetActive(false);
                        paused = false;
                    }
                    else
                    {
                        Time.timeScale = 0;                    
                        console.gameObject.SetActive(true);
                        paused = true;
                    }
                
            }

            // The HUD text is rebuilt every frame so health, score and ammo changes made elsewhere
            // (pickups, damage, the console) show up.
            if (options.GetComponent<Options>().lang == 0)
            {
                healthTxt.text = "Health: " + health + "%";//////////////Health////////////////
                scoreTxt.text = "Score: " + score;//////////////////////Score/////////////////////
                ammoTxt.text = Grenades + " " + cClip + "/" + Clips;       //////////////Ammo Counter///////
            }
            if (options.GetComponent<Options>().lang == 1)
            {
                healthTxt.text = "健康: " + health + "%";//////////////Health////////////////
                scoreTxt.text = "ポイント:" + score;//////////////////////Score/////////////////////
                ammoTxt.text = Grenades + " " + cClip + "/" + Clips;       //////////////Ammo Counter///////
            }
            //////////////////////////////////////////Reload////////////
            if (cClip == 0 && Clips > 0)
            {
                cClip = 12;
                Clips--;
            }
            //////////////////Shooting and hit detection/////////////////////
            if (Input.GetButtonDown("Fire1") && paused == false && cClip != 0)
            {
                cClip--;
                gameObject.GetComponentsInChildren<Gun>()[0].Shoot();
                // The hit ray goes 50 units forward from the player transform, separate from the
                // gun's visual flash. Any enemy it hits dies in one shot and adds 1 to the score.
                if (Physics.Raycast(transform.position, transform.forward, out hit, 50f))
                {
                    if (hit.collider.gameObject.tag == "Enemy")
                    {
                        score++;//////////////////Score
                        Instantiate(Resources.Load("BloodSplat"), hit.point, transform.rotation);
                        hit.collider.gameObject.GetComponent<Enemy>().Die(hit);
                    }
                }
            }

            ////////////////Grenade Launcher////////////////
            if (Input.GetButtonDown("Fire2") && paused == false && Grenades != 0)
            {
                Grenades--;
                grenadeSpawn = gameObject.transform.position;
                // The grenade spawns 1 unit along world x, not along the player's facing, and is
                // launched with a 700 impulse forward.
                grenadeSpawn.x += 1;
                g2 = Instantiate(grenade, grenadeSpawn, gameObject.transform.rotation) as GameObject;
                g2.GetComponent<Rigidbody>().AddForce(gameObject.transform.forward * 700, ForceMode.Impulse);
            }
        }
    }

    /// <summary>
    /// Health can go below zero. Die runs whenever a hit leaves health at 0 or less.
    /// </summary>
    public void Damage(int dmg)
    {
        health -= dmg;
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        alive = false;
        // Quarter-speed time gives a slow-motion death. Update stops handling shooting and the HUD
        // because alive is now false.
        Time.timeScale = 0.25f;
        gameObject.GetComponentInChildren<VignetteAndChromaticAberration>().enabled = true;
        if (options.GetComponent<Options>().lang == 0)
        {
            death.text = "DEAD";
            continueTxt.text = "Press Enter to Continue";
        }
        if (options.GetComponent<Options>().lang == 1)
        {
            death.text = "デッド";
            continueTxt.text = "続行する\"ENTER\"を押す";
        }
        audioSource.Stop();
        audioSource.clip = deathMusic;
        audioSource.Play();
        // Turns the player into a falling physics body: movement and head bob scripts are off, the
        // colliders and rigidbodies are enabled, and the player is unparented and its children are
        // detached so each falls on its own.
        gameObject.GetComponent<BoxCollider>().enabled = true;
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.GetComponent<HeadBob>().enabled  = false;
        gameObject.GetComponentInParent<RigidbodyFirstPersonController>().enabled = false;
        gameObject.GetComponentsInChildren<Rigidbody>()[1].isKinematic = false;
        gameObject.GetComponentsInChildren<MeshCollider>()[0].enabled = true;
        transform.DetachChildren();
        gameObject.transform.parent = null;
    }

    public void Console()
    {
        // Commands must match exactly. Unknown text does nothing except close the console.
        if (cInput.text == "scoreup")
        {
            score = 99999;
        }
        if (cInput.text == "healthup")
        {
            health = 99999;
        }
        if(cInput.text == "ammoup")
        {
            Grenades = 99999;
            Clips = 99999;
        }
        if (cInput.text == "allup")
        {
            score = 99999;
            health = 99999;
            Grenades = 99999;
            Clips = 99999;
        }
        if (cInput.text == "debugmode on")
        {
            debugTxt.gameObject.SetActive(true);
        }
        if (cInput.text == "debugmode off")
        {
            debugTxt.gameObject.SetActive(false);
        }
        // Every command, known or not, ends by resuming time and closing the console.
        Time.timeScale = 1;
        console.gameObject.SetActive(false);
        paused = false;
    }
}
