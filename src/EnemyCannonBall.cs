/*
 * Enemy shell that removes itself after timeOut seconds or on its first collision. On impact it
 * spawns the explosion turned to the surface normal and, when SetOwner has given it a launcher,
 * reports the contact through SetPreviousHit. It then plays fireSound at the shell's position.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class EnemyCannonBall : MonoBehaviour
{
    public GameObject explosion;
    public float timeOut;
    public AudioClip fireSound;
    GameObject owner;

    public EnemyCannonBall()
    {
        this.timeOut = 3.0f;
    }

    public virtual void Start()
    {
        Invoke("Kill", timeOut);
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        var contact = collision.contacts[0];
        var rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Object.Instantiate(explosion, contact.point, rot);

        // Without an owner, set through SetOwner, the hit is not reported.
        if (owner)
        {
            ((EnemyCannonLauncher)(owner.GetComponent(typeof(EnemyCannonLauncher)))).SetPreviousHit(contact);
        }

        // The sound plays at the impact point, so it is not cut when the shell is destroyed
        // right after.
        AudioSource.PlayClipAtPoint(fireSound, transform.position);
        Kill();
    }

    public virtual void Kill()
    {
        var emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
        if (emitter)
        {
            emitter.emit = false;
        }

        // Children are detached before Destroy, so an attached emitter, already stopped above,
        // survives the shell.
        transform.DetachChildren();
        Object.Destroy(gameObject);
    }

    public virtual void SetOwner(GameObject ownerCannon)
    {
        this.owner = ownerCannon;
        Debug.Log("owner set");
    }

    public virtual void Main()
    {
    }
}
