/*
 * Tracks a soldier's hit points and, when they run out, replaces him with a body and a musket
 * thrown away from the blast. ApplyDamage starts the emitter and schedules DelayedDetonate.
 * DelayedDetonate broadcasts Detonate. Detonate scores the kill, or scores it through JustScore
 * when the SeekerLoopingClone state is 5. It then spawns the popup, launches the body and the
 * musket along the direction stored by SetExplosionPos, and unparents the emitter.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class DamageReceiver : MonoBehaviour
{
    public float hitPoints;
    public float detonationDelay;
    public int killScore;
    public Rigidbody deadReplacement;
    public GameObject musketReplace;
    public GameObject pointsCombo;
    private Vector3 explosionPosition;
    private float explosionPower;
    /// <summary>
    /// Cached in Start; Detonate uses it without a null check.
    /// </summary>
    private SpawnPoint spawnPoint;
    public DamageReceiver()
    {
        this.hitPoints = 100.0f;
        this.killScore = 1;
        this.explosionPower = 50.0f;
    }

    public virtual void ApplyDamage(float damage)
    {
        // Dead soldiers ignore further hits, so Invoke runs only once.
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

            Invoke("DelayedDetonate", detonationDelay);
        }
    }

    public virtual void Start()
    {
        spawnPoint = (GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)) as SpawnPoint);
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
        // Destroy is deferred to the end of the frame, so the components and transform below are
        // still readable.
        Destroy(gameObject);

        // The boxed state is compared with 5; on a match, JustScore is called with killScore in
        // place of IncreaseScore.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((SeekerLoopingClone)(GetComponent(typeof(SeekerLoopingClone)))).GetState(), 5))
        {
            spawnPoint.IncreaseScore(killScore);
        }
        else
        {
            spawnPoint.JustScore(killScore);
        }

        var HUDTextCombo = ((GameObject)(Instantiate(pointsCombo, transform.position, Quaternion.identity)));
        Destroy(HUDTextCombo, 5);
        Rigidbody bodyClone = null;
        GameObject musketClone;
        // The body, musket and launch are skipped when deadReplacement is unset; musketReplace is
        // used without its own check.
        if (deadReplacement)
        {
            bodyClone = ((Rigidbody)(Instantiate(deadReplacement, transform.position, transform.rotation)));
            musketClone = ((GameObject)(Instantiate(musketReplace, transform.position, transform.rotation)));

            // A direction of 1 or more on an axis launches at full power; a smaller value
            // scales the power down, so 0.5 gives 25.
            if (explosionPosition.x >= 1)
            {
                explosionPosition.x = explosionPower;
            }
            else
            {
                if (explosionPosition.x <= -1)
                {
                    explosionPosition.x = -explosionPower;
                }
                else
                {
                    if (!(explosionPosition.x >= 1) && !(explosionPosition.x <= (-1)))
                    {
                        explosionPosition.x = (explosionPower * explosionPosition.x);
                    }
                }
            }

            // The partly rewritten vector is treated as a point. Its distance from the soldier
            // divided by 20 sets the lift, so a distance of 20 gives distPower about 1 and y about
            // 50.
            var distPower = ((Vector3.Distance(transform.position, explosionPosition) + 0.0001f) / 20);
            explosionPosition.y = (explosionPower / distPower);

            if (explosionPosition.z >= 1)
            {
                explosionPosition.z = explosionPower;
            }
            else
            {
                if (explosionPosition.z <= -1)
                {
                    explosionPosition.z = -explosionPower;
                }
                else
                {
                    if (!(explosionPosition.z >= 1) && !(explosionPosition.z <= (-1)))
                    {
                        explosionPosition.z = (explosionPower * explosionPosition.z);
                    }
                }
            }

            // The musket gets one fifth of the body's velocity. For example, (50, 25, -10) gives
            // (10, 5, -2).
            musketClone.rigidbody.velocity = (explosionPosition * 0.2f);
            bodyClone.rigidbody.velocity = explosionPosition;

        }

        // The emitter is unparented so its smoke survives the soldier.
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
