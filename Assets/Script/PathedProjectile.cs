/*
 * Moves its object toward a target Transform at a set speed each frame and destroys the object
 * once it arrives. Initalize must run before the first Update.
 */
using UnityEngine;

public class PathedProjectile : MonoBehaviour
{
    Transform destination;
    float speed;

    // Use this for initialization
    void Start()
    {
    }

    public void Initalize(Transform destination, float speed)
    {
        this.destination = destination;
        this.speed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, destination.position, Time.deltaTime * speed);

        // The arrival test uses squared distance, so 0.0001 corresponds to 0.01 units.
        if ((destination.transform.position - transform.position).sqrMagnitude > 0.0001f)
            return;

        Destroy(gameObject);

    }

    void OnTriggerEnter2D(Collider2D col)
    {
    }
}
