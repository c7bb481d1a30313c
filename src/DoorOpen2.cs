/*
 * Swings one door around its local Y axis. Any collider staying in the trigger, except one named
 * exactly "cat", restarts a 3-second timer. While the timer runs the door eases toward openAngle;
 * once it runs out the door snaps to closeAngle.
 */
using UnityEngine;

public class DoorOpen2 : MonoBehaviour
{
    public GameObject door;
	public float openAngle;
	public float closeAngle;

    public bool openFlag;
    public float timer;

	// Update is called once per frame
	void Update () {
        if (openFlag)
        {
            door.transform.localRotation = Quaternion.Lerp(door.transform.localRotation, Quaternion.Euler(0, openAngle, 0), Time.deltaTime * 5.0f);
        }
        // The else branch runs on every frame the timer is at or below zero, so the door is held
        // at closeAngle.
        if(timer > 0)timer -= Time.deltaTime;
        else
        {
            door.transform.localRotation = Quaternion.Euler(0,closeAngle,0);
            openFlag = false;
        }
	}

    void OnTriggerEnter(Collider other)
    {

    }
        
    void OnTriggerStay(Collider other)
    {

        if(other.name == "cat")return;
        timer = 3;
        openFlag = true;
    }
}
