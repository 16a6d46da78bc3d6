/*
 * Tracks a boat's hit points and, once they run out, destroys the boat after a delay and throws
 * out one body per man aboard. An explosion sends ApplyDamage with an amount and SetExplosionPos
 * with a direction. The first hit that takes hitPoints to zero or below starts the child particle
 * emitter and schedules DelayedDetonate. DelayedDetonate broadcasts Detonate to the scripts on
 * this object and its children. Detonate scores the kill, spawns the popup and the wreck, launches
 * the bodies along the stored direction, and unparents the emitter so its smoke outlives the boat.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class BoatDamageReceiver : MonoBehaviour
{
    public float hitPoints;
    public float detonationDelay;
    public int killScore;
    public Transform explosion;
    public Rigidbody deadReplacement;
    public GameObject halfMan;
    public GameObject pointsCombo;
    /// <summary>
    /// Holds the direction from the explosion centre to the hit point, as passed to
    /// SetExplosionPos. Detonate rewrites its components into a launch velocity.
    /// </summary>
    Vector3 explosionPosition;
    /// <summary>
    /// Sets the top speed on x and z, and the scale of the upward speed, for launched bodies.
    /// </summary>
    float explosionPower;
    public BoatDamageReceiver()
    {
        this.hitPoints = 100.0f;
        this.killScore = 1;
        this.explosionPower = 50.0f;
    }

    public virtual void ApplyDamage(float damage)
    {
        // An object already at zero or below ignores further hits, so the detonation is scheduled
        // only once.
        if (!(hitPoints > 0))
        {
            return;
        }

        hitPoints -= damage;
        if (hitPoints <= 0)
        {
            var emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
            if (emitter)
            {
                emitter.emit = true;
            }

            // The method is found by name, so renaming DelayedDetonate silently stops the boat
            // from exploding.
            Invoke("DelayedDetonate", detonationDelay);
        }
    }

    public virtual void SetExplosionPos(Vector3 explostionPos)
    {
        this.explosionPosition = explostionPos;
    }

    public virtual void DelayedDetonate()
    {
        BroadcastMessage("Detonate");
    }

    public virtual void Detonate()
    {
        // Destroy is deferred to the end of the frame, so the rest of this method can still read
        // transform and components.
        Object.Destroy(gameObject);
        ((SpawnPoint)(GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)))).IncreaseScore(killScore);
        GameObject HUDTextCombo = ((GameObject)(Object.Instantiate(pointsCombo, transform.position, Quaternion.identity)));
        Object.Destroy(HUDTextCombo, 5);
        if (deadReplacement)
        {
            Object.Instantiate(deadReplacement, transform.position, transform.rotation);
        }

        GameObject halfManClone = null;
        var counter = 0;
        // The men count is read again from SeekerLoopingBoat on every pass of the loop.
        while (counter < ((SeekerLoopingBoat)(GetComponent(typeof(SeekerLoopingBoat)))).GetNumOfMen())
        {
            halfManClone = ((GameObject)(Object.Instantiate(halfMan, transform.position, transform.rotation)));
            // A direction of 1 or more on an axis launches at full power; a smaller value
            // scales the power down, so 0.5 gives 25. This reuses the altered vector on each
            // pass, so later bodies get different velocities.
            if (explosionPosition.x >= 1)
            {
                explosionPosition.x = explosionPower;
            }
            else
                if (explosionPosition.x <= -1)
                {
                    explosionPosition.x = -explosionPower;
                }
                else
                    if (!(explosionPosition.x >= 1) && !(explosionPosition.x <= (-1)))
                    {
                        explosionPosition.x = (explosionPower * explosionPosition.x);
                    }

            // The vector is treated as a point, and its distance from the boat sets the lift. The
            // 0.0001 keeps the divisor above zero. For example, a distance of 40 gives distPower
            // 2.000005, so y is about 25.
            var distPower = ((Vector3.Distance(transform.position, explosionPosition) + 0.0001f) / 20);
            explosionPosition.y = (explosionPower / distPower);

            if (explosionPosition.z >= 1)
            {
                explosionPosition.z = explosionPower;
            }
            else
                if (explosionPosition.z <= -1)
                {
                    explosionPosition.z = -explosionPower;
                }
                else
                    if (!(explosionPosition.z >= 1) && !(explosionPosition.z <= (-1)))
                    {
                        explosionPosition.z = (explosionPower * explosionPosition.z);
                    }

            halfManClone.rigidbody.velocity = explosionPosition;

            counter++;
        }

        // The emitter is unparented so it survives the boat's destruction; its emission is
        // switched off here.
        var emitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
        if (emitter)
        {
            emitter.emit = false;
            emitter.transform.parent = null;
        }
    }

    public virtual void Main()
    {
    }
}
