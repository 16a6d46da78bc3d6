/*
 * Each frame after the update, removes every particle whose energy is above burstEnergy, colours
 * it yellow and spawns explosionObject at its position. The remaining particles are written back
 * to the emitter.
 */
using UnityEngine;

[System.Serializable]
public class findcollideparticles : MonoBehaviour
{
    public float burstEnergy;
    public Transform explosionObject;
    public findcollideparticles()
    {
        this.burstEnergy = 10F;
    }

    public virtual void LateUpdate()
    {
        var particles = particleEmitter.particles;
        // The array is sized to hold every particle, so the kept indices can never overflow it.
        var keptIndices = new int[particles.Length];
        var nrKeptParticles = 0;
        var i = 0;
        while (i < particleEmitter.particleCount)
        {
            // Particles with energy at or below burstEnergy are kept; only those above it burst.
            if (particles[i].energy <= burstEnergy)
            {
                keptIndices[nrKeptParticles++] = i;
            }
            else
            {
                particles[i].color = Color.yellow;
                if (explosionObject)
                {
                    Instantiate(explosionObject, particles[i].position, Quaternion.identity);
                }
            }

            i++;
        }
        var newParticles = new Particle[nrKeptParticles];
        for (var j = 0; j < nrKeptParticles; j++)
        {
            newParticles[j] = particles[keptIndices[j]];
        }

        // Assigning the shorter array removes the burst particles from the emitter.
        particleEmitter.particles = newParticles;
    }

    public virtual void Main()
    {
    }
}
