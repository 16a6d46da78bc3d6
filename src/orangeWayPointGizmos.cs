/*
 * Draws the orangeflag icon at this object's position in the Scene view.
 */
using UnityEngine;

[System.Serializable]
public class orangeWayPointGizmos : MonoBehaviour
{
    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "orangeflag.PNG");
    }

    public virtual void Main()
    {
    }
}
