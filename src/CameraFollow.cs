/*
 * Moves the camera after each frame's updates so it keeps the offset it had from the player at
 * start, but only while the player is running between checkpoints.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    public Transform player;
    public float speed;
    public Vector3 offset;

    CharacterController cc;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        offset = transform.position - player.position;
        cc =FindObjectOfType<CharacterController>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (cc.moveToCPoint)
        {
            transform.position = player.position + offset;
        }
       
    }

}
