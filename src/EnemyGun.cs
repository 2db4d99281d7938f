/*
 * Traces an enemy's aim as a chain of raycasts from the muzzle that bounces off surfaces tagged
 * Reflect, and records in the EnemyLaserController whether an Enemy or Player ends the chain. It
 * runs only while m_showAimLines and the controller's reflectOnSight are both set, and each frame
 * it resets the hit flag and rebuilds the LineRenderer's points.
 */
using UnityEngine;

public class EnemyGun : MonoBehaviour
{
    public static EnemyGun instance;

    public LineRenderer m_aimLine;
    [SerializeField] private float m_aimDistance = 20f;
    [SerializeField] private GameObject m_muzzle;
    [SerializeField] private LayerMask m_mask;

    private int m_aimLines;
    private Vector3 m_aimHitReflection;
    public bool m_showAimLines;

    public EnemyLaserController elc;

    private void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_showAimLines && elc.reflectOnSight)
        {
            // A target seen last frame counts only if this trace finds it again; rayHitEnemy keeps
            // its old value.
            m_aimLines = 0;
            elc.enemyOnSight = false;
            m_aimLine.positionCount = 2;
            NewAimLine(new Ray(m_muzzle.transform.position, m_muzzle.transform.forward));
            // Point 0 is the muzzle, and NewAimLine fills points from 1 onward.
            m_aimLine.SetPosition(0, m_muzzle.transform.position);
        }
    }

    private void NewAimLine(Ray ray)
    {
        // Caps the chain at 15 hits, so facing reflectors can't recurse without end.
        if (m_aimLines >= 15)
        {
            return;
        }

        if (Physics.Raycast(ray, out var hit, m_aimDistance, m_mask))
        {
            m_aimLines++;
            // Each hit appends one point, so after k hits there are k+1 points.
            m_aimLine.positionCount = m_aimLines + 1;
            m_aimLine.SetPosition(m_aimLines, hit.point);

            if (hit.transform.CompareTag("Reflect"))
            {
                m_aimHitReflection = Vector3.Reflect(ray.direction, hit.normal);
                NewAimLine(new Ray(hit.point, m_aimHitReflection));
            }
            else if (hit.transform.CompareTag("Enemy")|| hit.transform.CompareTag("Player"))
            {
                print(hit.transform.tag);
                elc.enemyOnSight =true;
                elc.rayHitEnemy = hit.collider.gameObject;

            }
        }
        else
        {
            // After 2 hits, a miss sets point 3 at full range along the last ray, for 4 points.
            m_aimLine.positionCount = m_aimLines + 2;
            m_aimLine.SetPosition(m_aimLines + 1, ray.GetPoint(m_aimDistance));
        }

    }

    internal struct RayHitData
    {
        public Vector3 hitPoint;
        public Vector3 hitDirection;
    }
}
