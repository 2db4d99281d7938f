using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    public Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Stops the animator and frees every rigidbody under it, so the body falls and can be pushed.
    /// </summary>
    public void ActivateRagDoll()
    {
        animator.enabled = false;
        foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
        {
            rb.isKinematic = false;
        }
    }
}
