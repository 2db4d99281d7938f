/*
 * Each frame, casts a ray along the gun's forward axis, draws a two-point line from the gun to the
 * hit point, and sets public flags for whether the hit collider is tagged Enemy or Player, Reflect
 * or Explosion, keeping the hit object in rayHitEnemy.
 */
using UnityEngine;

public class EnemyLaserController : MonoBehaviour
{
    public static EnemyLaserController instance;

    public LineRenderer lr;

    public bool enemyOnSight, reflectOnSight, explosionOnSight;

    public Transform gunTransfrom;
    public GameObject muzzelFlashEffect;
    public GameObject rayHitEnemy;

    RaycastHit hit;


    void Start()
    {
        lr.positionCount = 2;

    }
    void Update()
    {
        // Cleared every frame, so it is true only while the ray currently hits an Explosion.
        explosionOnSight = false;
        if (Physics.Raycast(gunTransfrom.position, gunTransfrom.forward, out hit, Mathf.Infinity))
        {
            lr.SetPosition(0, gunTransfrom.position);
            lr.SetPosition(1, hit.point);

            if (hit.collider.tag == "Enemy" || hit.collider.tag == "Player")
            {
                print(hit.collider.tag + "::" + this.name);
                enemyOnSight = true;
                rayHitEnemy = hit.collider.gameObject;
                reflectOnSight = false;
            }
            // A Reflect hit leaves enemyOnSight and rayHitEnemy as earlier frames set them.
            if (hit.collider.CompareTag("Reflect"))
            {
                reflectOnSight = true;
            }

            if (hit.collider.CompareTag("Explosion"))
            {
                explosionOnSight = true;
                enemyOnSight = false;
                reflectOnSight = false;
                rayHitEnemy = hit.collider.gameObject;

                // Returning skips the next branch, which would otherwise clear rayHitEnemy for
                // this non-Enemy tag.
                return;
            }

            if (hit.collider != null && hit.collider.tag != "Enemy" && hit.collider.tag != "Player" && !hit.collider.CompareTag("Reflect"))
            {
                enemyOnSight = false;
                rayHitEnemy = null;
                reflectOnSight = false;

                lr.SetPosition(0, gunTransfrom.position);
                lr.SetPosition(1, hit.point);
            }
        }
        else
        {
            enemyOnSight = false;
            reflectOnSight = false;

            enemyOnSight = false;
            rayHitEnemy = null;
            lr.SetPosition(0, gunTransfrom.position);
            // On a miss the line still gets drawn, 5000 units ahead.
            lr.SetPosition(1, gunTransfrom.position + gunTransfrom.forward * 5000);
        }

    }
}
