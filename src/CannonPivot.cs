/*
 * Aims the player's cannon at the camera. The player object turns toward the PivotPoint's y
 * rotation, and the team's barrel pitches toward its x rotation minus angleTweak. Start finds the
 * objects by name once. Update eases toward both targets only while SpawnPoint.CheckPlayer returns
 * true.
 */
using UnityEngine;

[System.Serializable]
public class CannonPivot : MonoBehaviour
{
    Transform cannonPosition;
    Transform cameraRotation;
    GameObject barrelPosition;
    public float angleTweak;
    public float smooth;
    GameObject player;
    SpawnPoint spawnComp;
    public CannonPivot()
    {
        angleTweak = 20.0f;
        smooth = 2.0f;
    }

    public virtual void Start()
    {
        spawnComp = ((GameObject.Find("SpawnPoint").GetComponent(typeof(SpawnPoint))) as SpawnPoint);
        player = spawnComp.GetPlayerObject();
        cannonPosition = player.transform;
        cameraRotation = GameObject.Find("PivotPoint").transform;
        // Any stored team other than "confederate", including none at all, selects the union
        // barrel.
        if ((PlayerPrefs.GetString("team") == "confederate"))
        {
            barrelPosition = GameObject.Find("confederate_barrel");
        }
        else
        {
            barrelPosition = GameObject.Find("union_barrel");
        }
    }

    public virtual void Update()
    {
        if (spawnComp.CheckPlayer())
        {
            var eulerAngles = cameraRotation.rotation.eulerAngles;
            var yQuaternion = Quaternion.Euler(0, eulerAngles.y, 0);
            // Slerp with t = deltaTime × smooth eases each frame. At 60 fps with smooth 2, it
            // covers about 1/30 of the remaining angle per frame.
            cannonPosition.localRotation = Quaternion.Slerp(cannonPosition.localRotation, yQuaternion, (Time.deltaTime * smooth));
            // With the default angleTweak of 20, a camera pitch of 30 degrees aims the barrel at
            // 10.
            var xQuaternion = Quaternion.Euler((eulerAngles.x - angleTweak), 0, 0);
            barrelPosition.transform.localRotation = Quaternion.Slerp(barrelPosition.transform.localRotation, xQuaternion, (Time.deltaTime * smooth));
        }
    }

    public virtual void Main()
    {
    }
}
