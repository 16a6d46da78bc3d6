/*
 * Destroys this object destroyTime seconds after it wakes.
 */
using UnityEngine;

[System.Serializable]
public class DeadShip : MonoBehaviour
{
    public int destroyTime;

    public virtual void Awake()
    {
        Object.Destroy(gameObject, destroyTime);
    }

    public virtual void Main()
    {
    }
}
