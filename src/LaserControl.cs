using UnityEngine;

/// <summary>
/// The player's gun sight: casts a ray from the gun every frame, draws it, and records whether it sees
/// an enemy, an explosive barrel or logs.
/// </summary>
public class LaserControl : MonoBehaviour
{
    public LineRenderer lr;

    public bool enemyOnSight, explosionOnSight, barksOnSight;

    public Transform gunTransfrom;
    public GameObject muzzelFlashEffect;
    public GameObject rayHitEnemy;

    RaycastHit hit;

    void Start()
    {
        // Point 0 is the gun and point 1 is the end of the sight line.
        lr.positionCount = 2;
    }

    void Update()
    {
        enemyOnSight = false;
        explosionOnSight = false;
        barksOnSight = false;
        rayHitEnemy = null;
        lr.SetPosition(0, gunTransfrom.position);

        if (Physics.Raycast(gunTransfrom.position, gunTransfrom.forward, out hit, Mathf.Infinity))
        {
            lr.SetPosition(1, hit.point);
            enemyOnSight = hit.collider.CompareTag("Enemy");
            explosionOnSight = hit.collider.CompareTag("Explosion");
            barksOnSight = hit.collider.CompareTag("Barks");
            if (enemyOnSight || explosionOnSight || barksOnSight)
            {
                rayHitEnemy = hit.collider.gameObject;
            }
        }
        else
        {
            lr.SetPosition(1, gunTransfrom.position + gunTransfrom.forward * 5000);
        }
    }
}
