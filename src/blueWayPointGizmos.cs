/*
 * Draws the blueflag icon at this object's position in the Scene view.
 */
using UnityEngine;

[System.Serializable]
public class blueWayPointGizmos : MonoBehaviour
{
    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "blueflag.PNG");
    }

    public virtual void Main()
    {
    }
}
