/*
 * Marks an explosive that, when shot, knocks down the Enemy and Player objects gathered by its
 * trigger and pushes every rigidbody within radius. OnTriggerStay builds the nearByEnemies list
 * over time, and explosion() reads it, applies force and spawns an effect that is destroyed after
 * one second.
 */
using System.Collections.Generic;
using UnityEngine;

public class bomb : MonoBehaviour
{
    public static bomb instance;

    public float radius;      
    public float force;          
    public float upforce;   
    public GameObject explosionEffect;
    /// <summary>
    /// Entries are only added, from OnTriggerStay, so an object that leaves the trigger stays
    /// listed.
    /// </summary>
    public List<GameObject> nearByEnemies = new List<GameObject>();


    private GameManager gm;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }

    public void explosion()
{

        ActivateRagDoll();
        // The push uses every collider within radius regardless of tag, while the knock-downs use
        // only the trigger list.
        Collider[] collVec = Physics.OverlapSphere(transform.position, radius);

        foreach (Collider c in collVec)
        {
            Rigidbody rb = c.GetComponent<Rigidbody>();

            if (rb != null)
            {
                // Impulse mode applies the force at once; upforce lifts the bodies as well as
                // pushing them outward.
                rb.AddExplosionForce(force, transform.position, radius, upforce, ForceMode.Impulse);
            }
        }
        GameObject g = Instantiate(explosionEffect, transform.position,Quaternion.Euler(-90f,0f,0f));
        Destroy(g, 1);

    }

    void ActivateRagDoll()
    {
        for (int i = 0; i < nearByEnemies.Count; i++)
        {
            if (nearByEnemies[i].tag == "Enemy")
            {
                gm.RemoveEnemyFromSubLevel(nearByEnemies[i]);
                nearByEnemies[i].GetComponent<EnemyCharacterController>().ea.ActivateRagDoll();
                
            }

            else if (nearByEnemies[i].tag == "Player")
            {
                nearByEnemies[i].GetComponent<CharacterController>().playerAnimation.ActivateRagDoll();
            }
        }   
    }


    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Enemy" || other.tag == "Player")
        {
            // OnTriggerStay runs every physics step while the objects overlap, so the Contains
            // check keeps each object listed once.
            if (!nearByEnemies.Contains(other.gameObject))
            {
                nearByEnemies.Add(other.gameObject);
            }
        }
    }
}
