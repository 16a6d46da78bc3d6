/*
 * Draws the yellowflag icon at this object's position in the Scene view.
 */
using UnityEngine;

[System.Serializable]
public class yellowWayPointGizmos : MonoBehaviour
{
    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "yellowflag.PNG");
    }

    public virtual void Main()
    {
    }
}
