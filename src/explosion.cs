/*
 * Damages and pushes everything near a blast, then removes the blast object. Start gives each
 * collider within explosionRadius damage that falls off linearly with distance. It sends
 * ApplyDamage and then SetExplosionPos up each collider's hierarchy, plays the sound, bursts the
 * particles for half a second, and destroys the object explosionTime seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class explosion : MonoBehaviour
{
    public float explosionRadius;
    public float explosionDamage;
    public float explosionTime;
    public AudioClip sound;
    public float soundVolume;
    public explosion()
    {
        this.explosionRadius = 5F;
        this.explosionDamage = 100F;
        this.explosionTime = 1F;
        this.soundVolume = 2F;
    }

    public virtual IEnumerator Start()
    {
        var explosionPosition = transform.position;
        var colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
        foreach (var hit in colliders)
        {
            var closestPoint = hit.ClosestPointOnBounds(explosionPosition);
            var distance = Vector3.Distance(closestPoint, explosionPosition);
            var direction = (closestPoint - explosionPosition);
            // Damage drops linearly from full at the centre to zero at the radius. With radius 5
            // and damage 100, a collider 2 units away gets 60.
            var hitPoints = 1F - Mathf.Clamp01((distance / this.explosionRadius));
            hitPoints *= this.explosionDamage;
            hit.SendMessageUpwards("ApplyDamage", hitPoints, SendMessageOptions.DontRequireReceiver);
            // The direction runs from the centre to the closest point and is not normalized; the
            // damage receivers turn it into launch speeds.
            hit.SendMessageUpwards("SetExplosionPos", direction, SendMessageOptions.DontRequireReceiver);
        }
        if (sound)
        {
            AudioSource.PlayClipAtPoint(sound, transform.position, soundVolume);
        }

        if (particleEmitter)
        {
            particleEmitter.emit = true;
            // Start is a coroutine, so the emitter runs for 0.5 s before the destroy timer is set.
            yield return new WaitForSeconds(0.5F);
            particleEmitter.emit = false;
        }

        Destroy(gameObject, explosionTime);
    }

    public virtual void Main()
    {
    }
}
