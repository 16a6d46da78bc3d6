/*
 * Waits detonationDelay seconds after Start, then destroys this object and spawns deadReplacement
 * at the same position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class DamagedReplace : MonoBehaviour
{
    public float detonationDelay;
    public GameObject deadReplacement;
    public DamagedReplace()
    {
        this.detonationDelay = 5.0f;
    }

    public virtual void Start()
    {
        Invoke("KillObject", detonationDelay);
    }

    public virtual void KillObject()
    {
        // Destroy is deferred, so the transform below still gives the spot for the replacement.
        Destroy(gameObject);
        Instantiate(deadReplacement, transform.position, transform.rotation);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
