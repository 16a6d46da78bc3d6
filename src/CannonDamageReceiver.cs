/*
 * Tracks a cannon's hit points and, when they run out, blows it into two flying wreck pieces and a
 * dead cannon. ApplyDamage starts the emitter and schedules DelayedDetonate. DelayedDetonate
 * broadcasts Detonate to this object and its children. Detonate scores the kill and shows the
 * points popup. It shifts the cannon sideways to place the wrecks, gives them random launch
 * speeds, and unparents the smoke emitter.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public class CannonDamageReceiver : MonoBehaviour
{
    public float hitPoints;
    public float detonationDelay;
    public int killScore;
    public Rigidbody deadReplacement;
    public Rigidbody deadReplacement2;
    public GameObject deadCannon;
    public GameObject pointsCombo;

    public CannonDamageReceiver()
    {
        this.hitPoints = 100.0f;
        this.killScore = 1;
    }

    public virtual void ApplyDamage(float damage)
    {
        // Hits after death are ignored, so the detonation is scheduled only once.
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

    public virtual void DelayedDetonate()
    {
        BroadcastMessage("Detonate");
    }

    public virtual void Detonate()
    {
        // Destroy is deferred to the end of the frame, so the cannon's transform and rigidbody are
        // still used below.
        Object.Destroy(gameObject);
        ((SpawnPoint)(GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint)))).IncreaseScore(killScore);
        GameObject HUDTextCombo = ((GameObject)(Object.Instantiate(pointsCombo, transform.position, Quaternion.identity)));
        Object.Destroy(HUDTextCombo, 5);
        Rigidbody mortarClone = null, mortarClone2 = null;
        // Both wrecks and the dead cannon depend on deadReplacement alone; deadReplacement2 and
        // deadCannon are used without their own check.
        if (deadReplacement)
        {
            // The cannon is moved 1 unit left for the first wreck, 1 unit right of its start for
            // the second, then back.
            float pos = transform.position.x - 1;
            Vector3 nextPos = transform.position;
            nextPos.x = pos;
            transform.position = nextPos;
            
            mortarClone = ((Rigidbody)(Object.Instantiate(deadReplacement, transform.position, transform.rotation)));
            pos = transform.position.x + 2;
            nextPos = transform.position;
            nextPos.x = pos;
            transform.position = nextPos;
            mortarClone2 = ((Rigidbody)(Object.Instantiate(deadReplacement2, transform.position, transform.rotation)));

            pos = transform.position.x - 1;
            nextPos = transform.position;
            nextPos.x = pos;
            transform.position = nextPos;
            Object.Instantiate(deadCannon, transform.position, transform.rotation);

            Vector3 temp = new Vector3();
            // Each axis is a float drawn from 0 to 20.5, so the first wreck flies off with a
            // positive offset on every axis.
            temp.x = Random.Range(0, 20.5f);
            temp.y = Random.Range(0, 20.5f);
            temp.z = Random.Range(0, 20.5f);
            // After this reseed, the second wreck's draws follow the same sequence on every
            // detonation, while the first wreck's draws come from earlier state.
            Random.seed = 35874832;

            mortarClone.rigidbody.velocity = rigidbody.velocity + temp;
            // The same random vector is added to the spin as to the speed.
            mortarClone.angularVelocity = rigidbody.angularVelocity + temp;

            temp.x = Random.Range(0, 20.5f);
            temp.y = Random.Range(0, 20.5f);
            // Negating z sends the second wreck the opposite way on z, with an offset between
            // -20.5 and 0.
            temp.z = -Random.Range(0, 20.5f);

            mortarClone2.rigidbody.velocity = rigidbody.velocity + temp;
            mortarClone2.angularVelocity = rigidbody.angularVelocity + temp;
        }

        // The emitter is unparented so its smoke outlives the destroyed cannon.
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
