/*
 * Player shell that removes itself after timeOut seconds or on its first impact. Entering the
 * trigger named waterCollision spawns a water splash. A solid collision spawns the explosion,
 * turned to face along the surface normal, and reports the contact point to the SpawnPoint through
 * SetLastImpactPoint.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class CannonBall : MonoBehaviour
{
    public GameObject explosion;
    public GameObject waterExplosion;
    public float timeOut;
    GameObject water;
    SpawnPoint spawnPoint;

    public CannonBall()
    {
        this.timeOut = 3.0f;
    }

    public virtual void Start()
    {
        Invoke("Kill", timeOut);
    }

    public virtual void Awake()
    {
        water = GameObject.Find("waterCollision");
        // A SpawnPoint object must exist in the scene, since OnCollisionEnter calls it without a
        // check.
        spawnPoint = ((GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))) as SpawnPoint);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == water)
        {
            Object.Instantiate(waterExplosion, transform.position, transform.rotation);
            Kill();
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        var contact = collision.contacts[0];
        // Turns the explosion's up axis onto the surface normal at the first contact.
        var rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Object.Instantiate(explosion, contact.point, rot);
        (spawnPoint).SetLastImpactPoint(contact.point);
        Kill();
    }

    public virtual void Kill()
    {
        Object.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
