/*
 * Drives the player once the GameManager's startGame is set: it either runs to the next checkpoint
 * or handles aiming and firing. With the mouse, a press released before timeLimit runs out counts
 * as a shot, while holding past it turns the player instead. A shot shows a short muzzle flash,
 * then acts on whatever the LaserControl reports in sight. RunToCheckPoint starts each run, and
 * Update ends it on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterController : MonoBehaviour
{
    public static CharacterController instance;
    public float rotationSpeed;

    /// <summary>
    /// Seconds left in the current press before it turns from a tap into a turn; refilled from
    /// availTimeforShooting on each mouse release.
    /// </summary>
    public float timeLimit;
    public float availTimeforShooting;

    public bool isKeyboard, canShoot,moveToCPoint,shoot;

    Transform myTransfrom;
    public Rigidbody rb;
    public Collider myCollider;
    public PlayerAnimation playerAnimation;
    LaserControl lasercontroller;
    GameManager gm;

    /// <summary>
    /// Index into the GameManager's checkPoints of the point being run to; raised on arrival, so
    /// the next run targets the following point.
    /// </summary>
    public int currentCheckPoint;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        lasercontroller = GetComponent<LaserControl>();
        gm = FindObjectOfType<GameManager>();
        playerAnimation = FindObjectOfType<PlayerAnimation>();
        myTransfrom = transform;
        rb = GetComponent<Rigidbody>();
        myCollider = GetComponent<Collider>();

        
        // Starts with a full window so the first press is timed like the rest.
        timeLimit = availTimeforShooting;
    }

    // Update is called once per frame
    void Update()
    {
        if (gm.startGame)
        {
            if (moveToCPoint)
            {
                // 15 units per second: at 60 fps each step is 0.25 units, and MoveTowards stops
                // exactly on the target once it is within a step, so the 0.2 arrival check is
                // reached.
                myTransfrom.position = Vector3.MoveTowards(myTransfrom.position, gm.checkPoints[currentCheckPoint].transform.position, 15f * Time.deltaTime);
                // Rotation is reset while running, so the aim turned during the last sub-level is
                // dropped.
                myTransfrom.rotation = Quaternion.identity;
                // Arrival advances the index, triggers the shoot animation and shows the gun again
                // after RunToCheckPoint hid it; clearing moveToCPoint hands control back to
                // aiming.
                if (checkPointReaced())
                {

                    currentCheckPoint++;
                    playerAnimation.animator.SetTrigger("Shoot");
                    moveToCPoint = false;

                    lasercontroller.gunTransfrom.gameObject.SetActive(true);
                    


                }
                // No aiming input is read while running.
                return;
            }
            // shoot is true only on the frame of the release, so enemy guns fire once a shot.
            shoot = false;
            if (!isKeyboard)
            {


                if (Input.GetMouseButton(0))
                {
                    shoot = false;
                    // The window drains while the button is held; only once it is spent does mouse
                    // X turn the player, so a quick tap never changes the aim.
                    timeLimit -= Time.deltaTime;

                    if (timeLimit <= 0)
                    {
                        Vector3 rot = new Vector3(0, Input.GetAxis("Mouse X"), 0);
                        myTransfrom.Rotate(rot * Time.deltaTime * rotationSpeed);
                    }


                }

                if (Input.GetMouseButtonUp(0))
                {
                    // With availTimeforShooting 0.3, a 0.2 s press leaves 0.1 and fires; a 0.5 s
                    // hold falls to the else branch and only refills the window.
                    if (timeLimit > 0)
                    {
                        shoot = true;
                        timeLimit = availTimeforShooting;
                        // Only the first target kind in sight is acted on, in order enemy,
                        // explosive, barks; with none in sight shoot is still set, so enemy guns
                        // fire anyway.
                        if (lasercontroller.enemyOnSight)
                        {
                            timeLimit = availTimeforShooting;
                            StartCoroutine("MuzzelEffect_EnemyEnd");
                        }


                        else if (lasercontroller.explosionOnSight)
                        {
                            StartCoroutine("MuzzelEffect_Explosion");
                            timeLimit = availTimeforShooting;
                        }
                        else if (lasercontroller.barksOnSight)
                        {
                            StartCoroutine("MuzzelEffect_Barks");
                            timeLimit = availTimeforShooting;
                        }


                    }
                    else
                    {
                        timeLimit = availTimeforShooting;

                    }
                }



            }
            else if (isKeyboard)
            {
                // Keyboard aiming turns every frame from the horizontal axis; Space fires only at
                // an enemy in sight and does not set shoot.
                Vector3 rot = new Vector3(0, Input.GetAxis("Horizontal"), 0);
                myTransfrom.Rotate(rot * Time.deltaTime * rotationSpeed);
                if (Input.GetKeyDown(KeyCode.Space) && lasercontroller.enemyOnSight)
                {
                    print("Shoot");
                    StartCoroutine("MuzzelEffect_EnemyEnd");

                }


            }
        }

        }
    /// <summary>
    /// Each muzzle coroutine hides the laser line and shows the flash for 0.1 s, then acts on the
    /// object the LaserControl holds as hit at that moment, read after the wait.
    /// </summary>
    IEnumerator MuzzelEffect_Explosion()
    {
        shoot = false;
        lasercontroller.lr.enabled = false;
        lasercontroller.muzzelFlashEffect.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        lasercontroller.lr.enabled = true;
        lasercontroller.muzzelFlashEffect.SetActive(false);
        lasercontroller.rayHitEnemy.GetComponent<bomb>().explosion();

    }

    IEnumerator MuzzelEffect_EnemyEnd()
    {
       
        lasercontroller.lr.enabled = false;
        lasercontroller.muzzelFlashEffect.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        lasercontroller.lr.enabled = true;
        lasercontroller.muzzelFlashEffect.SetActive(false);
        lasercontroller.rayHitEnemy.GetComponent<EnemyCharacterController>().ea.ActivateRagDoll();
        gm.RemoveEnemyFromSubLevel(lasercontroller.rayHitEnemy);
    }
    IEnumerator MuzzelEffect_Barks()
    {
        shoot = false;
        lasercontroller.lr.enabled = false;
        lasercontroller.muzzelFlashEffect.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        lasercontroller.lr.enabled = true;
        lasercontroller.muzzelFlashEffect.SetActive(false);
        lasercontroller.rayHitEnemy.GetComponent<RollBarks>().RollTheBarks();
    }



    /// <summary>
    /// Waits half a second, then starts the run animation and movement toward currentCheckPoint,
    /// reports the sub-level as completed to InGame and hides the gun until arrival.
    /// </summary>
    public IEnumerator RunToCheckPoint()
    {
        yield return new WaitForSeconds(0.5f);
        playerAnimation.animator.SetTrigger("run");
        moveToCPoint = true;
        FindObjectOfType<InGame>().CompletedSubLevel();
        lasercontroller.gunTransfrom.gameObject.SetActive(false);
    }

    bool checkPointReaced()
    {
        // Within 0.2 units counts as arrived; the distance is taken from this object's own
        // position.
        if (Vector3.Distance(transform.position, gm.checkPoints[currentCheckPoint].transform.position) <= 0.2f)
        {
            return true;
        } 

        return false;
    }



}
