/*
 * Turns an enemy gunner in step with the player's aiming input and fires it when the player fires.
 * Each frame it copies the input mode from the player's controller and rotates by the same axis
 * only while the player is turning. On the player's shot or Space, it starts a muzzle coroutine
 * that acts on what its EnemyLaserController reports hit: another enemy, the player or an
 * explosive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCharacterController : MonoBehaviour
{
    public static EnemyCharacterController instance;
    public float rotationSpeed;

    public bool canShoot,isKeyboard;

    Transform myTransfrom;
    Rigidbody rb;
    public Collider myCollider;
    public EnemyAnimation ea;

    Vector3 dir;

    EnemyLaserController elc;

    CharacterController playerScript;

    GameManager gm;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        elc = GetComponent<EnemyLaserController>();
        gm = FindObjectOfType<GameManager>();
        myTransfrom = transform;
        rb = GetComponent<Rigidbody>();
        myCollider = GetComponent<Collider>();
        playerScript = FindObjectOfType<CharacterController>();

        // Requires a CapsuleCollider on this object; its centre is set in code on Start, replacing
        // the value set in the scene.
        myCollider.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.1f, 0.15f);
    }

    // Update is called once per frame
    void Update()
    {
        isKeyboard = playerScript.isKeyboard;
        if (gm.startGame)
        {
            if (isKeyboard)
            {
                // The axis is read every frame but applied only under the condition below.
                dir = new Vector3(0, Input.GetAxis("Horizontal"), 0);
            }
            else
            {
                dir = new Vector3(0, Input.GetAxis("Mouse X"), 0);
            }

            // Enemy guns turn with the same input as the player only while the player turns, so
            // they aim together.
            if (!playerScript.moveToCPoint && (isKeyboard || Input.GetMouseButton(0) && playerScript.timeLimit <= 0))
            {

                myTransfrom.Rotate(dir * Time.deltaTime * rotationSpeed);
            }


            // Fires on the player's release frame.
            if (Input.GetKeyDown(KeyCode.Space) || playerScript.shoot)
            {
                // With no EnemyLaserController on this object, the gunner never fires.
                if (elc)
                {
                    if (elc.enemyOnSight)
                    {
                        print("EnemyShot");
                        StartCoroutine("MuzzelEffect");
                    }

                    // Both checks can pass on the same frame and start both coroutines; clearing
                    // playerScript.shoot here means enemies updating after this one in the same
                    // frame see no shot.
                    if (elc.explosionOnSight)
                    {
                        print("Explosion");
                        StartCoroutine("MuzzelEffect_Explosion");
                        playerScript.shoot = false;
                    }



                }

            }
           
        }

    }

    /// <summary>
    /// The flash lasts 0.125 s and the hit is read after the wait; a hit tagged Enemy is removed
    /// from the sub-level, and any other tag is treated as the player.
    /// </summary>
    IEnumerator MuzzelEffect()
    {

        elc.lr.enabled = false;
        elc.muzzelFlashEffect.SetActive(true);
        yield return new WaitForSeconds(0.125f);
        elc.lr.enabled = true;
        elc.muzzelFlashEffect.SetActive(false);
        if (elc.rayHitEnemy)
        {
            if (elc.rayHitEnemy.tag == "Enemy")
            {
                gm.RemoveEnemyFromSubLevel(elc.rayHitEnemy);
                elc.rayHitEnemy.GetComponent<EnemyCharacterController>().ea.ActivateRagDoll();
            }

            else
            {
                elc.rayHitEnemy.GetComponent<CharacterController>().playerAnimation.ActivateRagDoll();
            }
        }
    }

    IEnumerator MuzzelEffect_Explosion()
    {
        // Cleared at once, so a later shot only sets off an explosive if it is reported in sight
        // again.
        elc.explosionOnSight = false;
        elc.lr.enabled = false;
        elc.muzzelFlashEffect.SetActive(true);
        yield return new WaitForSeconds(0.125f);
        elc.lr.enabled = true;
        elc.muzzelFlashEffect.SetActive(false);
        if (elc.rayHitEnemy)
        {
            elc.rayHitEnemy.GetComponent<bomb>().explosion();
        }
    }




}
