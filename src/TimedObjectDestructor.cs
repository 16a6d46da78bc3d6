/*
 * Destroys its object timeOut seconds after Awake, optionally freeing its children first.
 */
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut;
    public bool detachChildren;
    public TimedObjectDestructor()
    {
        this.timeOut = 1F;
    }

    public virtual void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    public virtual void DestroyNow()
    {
        if (this.detachChildren)
        {
            // Detached children stay in the scene when the parent is destroyed.
            transform.DetachChildren();
        }

        Object.DestroyObject(gameObject);
    }

    public virtual void Main()
    {
    }
}
