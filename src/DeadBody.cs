/*
 * Removes a dead body some time after it spawns, and sometimes plays a scream where it falls.
 */
using UnityEngine;

[System.Serializable]
public class DeadBody : MonoBehaviour
{
    public GameObject scream;
    public virtual void Awake()
    {
        // The int overload returns 10 to 24, so removal starts 10 to 24 seconds after Awake and
        // finishes 5 seconds later.
        Invoke("FadeOut", Mathf.Round(Random.Range(10, 25)));   
        if(scream)
        {
            float thescream = Random.Range (1f, 5f);
            Random.seed = ((int)(Time.time));
            // The draw lies between 1 and 5, so a scream plays about one time in four.
            if(thescream < 2)
            {

                Object.Instantiate(scream, transform.position, transform.rotation);
            }
        }
    }

    public virtual void FadeOut()
    {
        Object.Destroy(this.gameObject,  5);

    }

    public virtual void Main()
    {
    }
}
