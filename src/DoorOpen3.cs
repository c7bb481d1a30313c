/*
 * Works like DoorOpen2 for two doors: any collider staying in the trigger, except one named
 * exactly "cat", restarts a 3-second timer. During it doorL and doorR both ease toward the same
 * openAngle. When it expires both snap to closeAngle.
 */
using UnityEngine;

// 2 doors
public class DoorOpen3 : MonoBehaviour
{
    public GameObject doorL;
    public GameObject doorR;
    public float openAngle;
    public float closeAngle;

    // openFlag is false - close / true - open
    float timer;
	bool openFlag;

	// Update is called once per frame
	void Update () {
        if (openFlag)
        {
            // Lerp with 5 times deltaTime covers a fixed share of the remaining angle each frame,
            // so the doors slow as they near openAngle.
            doorL.transform.localRotation = Quaternion.Lerp(doorL.transform.localRotation, Quaternion.Euler(0, openAngle, 0), Time.deltaTime * 5.0f);
            doorR.transform.localRotation = Quaternion.Lerp(doorR.transform.localRotation, Quaternion.Euler(0, openAngle, 0), Time.deltaTime * 5.0f);
        }
        if(timer > 0)timer -= Time.deltaTime;
        else
        {
            // On every frame with no time left, both doors are held at closeAngle, so a door only
            // stays open while something keeps restarting the timer.
            doorL.transform.localRotation = Quaternion.Euler(0, closeAngle, 0);
            doorR.transform.localRotation = Quaternion.Euler(0, closeAngle, 0);
            openFlag = false;
        }
	}

    void OnTriggerStay(Collider other)
    {
        if (other.name == "cat") return;
        timer = 3;
        openFlag = true;
    }
}
