using UnityEngine;

/// <summary>
/// Logs that roll along their forward once shot and knock down every enemy their trigger touches on
/// the way.
/// </summary>
public class RollBarks : MonoBehaviour
{
    public float force;

    Rigidbody rb;
    GameManager gm;
    bool rolling;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        gm = FindObjectOfType<GameManager>();
    }

    public void RollTheBarks()
    {
        rolling = true;
        rb.isKinematic = false;
        rb.AddForce(transform.forward * force, ForceMode.Impulse);
    }

    private void OnTriggerStay(Collider other)
    {
        if (rolling && other.tag == "Enemy")
        {
            gm.RemoveEnemyFromSubLevel(other.gameObject);
            other.GetComponent<EnemyCharacterController>().ea.ActivateRagDoll();
        }
    }
}
