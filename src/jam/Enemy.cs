/*
 * Runs one enemy that chases the player and shoots at them, then turns into a ragdoll when killed.
 * Start finds the object tagged "Player" and freezes the child rigidbodies. Each Update reads the
 * static Menus.difficulty to set the damage, checks line of sight, steers the NavMeshAgent and
 * fires on a timer. Die is called from outside (Player shots, Explosion) and hands the body over
 * to physics. The alive flag set in Die stops all further chasing and shooting.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    public float fireRate = 5f;
    public float maxTime = 25f;
    public int dmg = 1;
    public float sightRange = 25f;
    public Animator anim;
    public NavMeshAgent nav;
    public Transform target;
    public GameObject mFlash;
    public Transform outPoint;
    public bool seesPlayer = true;
    RaycastHit hit;
    RaycastHit hit2;
    public float Timer;
    Vector3 sightSource;
    Vector3 PlayerHead;
    bool alive = true;
    bool transition = true;
    bool stopped = true;

    // Use this for initialization
    void Start() {
        // Every enemy removes itself after maxTime seconds even if it is never killed.
        Destroy(this.gameObject, maxTime);
        target = GameObject.FindGameObjectWithTag("Player").transform; 
        anim = gameObject.GetComponent<Animator>();
        nav = gameObject.GetComponent<NavMeshAgent>();
        // The child rigidbodies are the ragdoll; they stay kinematic so they follow the animation
        // until Die releases them.
        for (int i = 0; i < gameObject.GetComponentsInChildren<Rigidbody>().Length; i++) {
            gameObject.GetComponentsInChildren<Rigidbody>()[i].isKinematic = true;
        }
    }

    // Update is called once per frame
    void Update() {

        // Difficulty 0..3 gives damage 1, 5, 15 or 25; any other value keeps the last damage.
        if (Menus.difficulty == 0) {
            dmg = 1;
        }
        if (Menus.difficulty == 1) {
            dmg = 5;
        }
        if (Menus.difficulty == 2) {
            dmg = 15;
        }
        if (Menus.difficulty == 3) {
            dmg = 25;
        }
        //Updates Sight
        PlayerHead = target.transform.position;
        // Both ends of the sight line are raised 2 units so the check runs at head height rather
        // than from the feet.
        PlayerHead.y += 2f;
        sightSource = gameObject.transform.position;
        sightSource.y += 2f;
        Debug.DrawLine(sightSource, PlayerHead);
        //Check if Player is out of Sight.
        if (Physics.Linecast(sightSource, PlayerHead))
        {
            seesPlayer = false;
        }
        else
        { seesPlayer = true; }
        if (alive == true && seesPlayer == true)
        {
            nav.SetDestination(target.position);
        }
        // Being within 10 units of the agent's destination counts as in range; the destination is
        // the last place the player was seen.
        if (Vector3.Distance(transform.position, nav.destination) <= 10 && alive == true && seesPlayer == true)
        {
            stopped = true;
            // transition holds the previous frame's stopped value, so the cross-fade starts only
            // on the frame the state changes instead of restarting every frame.
            if (transition != stopped)
            {
                anim.CrossFade("Idle", 1f);
            }
            gameObject.transform.LookAt(target);
            // The shot is a 15-unit ray straight ahead after LookAt. The timer resets and the
            // muzzle flash spawns whenever the ray hits anything, but damage is only dealt when
            // that thing is tagged Player.
            if (Physics.Raycast(transform.position, transform.forward, out hit, 15f))
            {
                if (Timer >= fireRate)
                {
                    Timer = 0f;
                    if (hit.collider.gameObject.tag == "Player")
                    {
                        hit.collider.gameObject.GetComponentInChildren<Player>().Damage(dmg);
                    }
                    Instantiate(mFlash, outPoint.position, outPoint.rotation);
                }
            }
        }
        else
        {
            stopped = false;
            if (transition != stopped)
            {
                anim.CrossFade("Walk", 1f);
            }
        }
        transition = stopped;
        // Timer grows every frame, so a fireRate of 5 allows at most one shot per 5 seconds of
        // game time.
        Timer += Time.deltaTime;
    }

    /// <summary>
    /// Turns off animation, navigation and the main capsule collider. The ragdoll bodies are then
    /// released with zero velocity so they fall from the current pose.
    /// </summary>
    public void Die(RaycastHit hit) {
        anim.enabled = false;
        nav.enabled = false;
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
        alive = false;
        for (int i = 0; i < gameObject.GetComponentsInChildren<Rigidbody>().Length; i++) {
            gameObject.GetComponentsInChildren<Rigidbody>()[i].isKinematic = false;
            gameObject.GetComponentsInChildren<Rigidbody>()[i].velocity = new Vector3(0,0,0);
        }
        // A second, shorter destroy timer; whichever of this and maxTime runs out first removes
        // the body.
        Destroy(this.gameObject, 5f);
    }
}
