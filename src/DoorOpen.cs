/*
 * Slides a pair of basement doors apart while anything stays inside this trigger, and closes them
 * after it leaves. OnTriggerStay moves doorR toward local x -0.8 and doorL toward +0.8 at 1 unit
 * per second. OnTriggerExit sets closeOK, and Update then slides them back at 0.5 per second until
 * doorR reaches x 0, snapping both to the positions recorded in Start.
 */
using UnityEngine;

namespace Yandere
{
    // for basement
    public class DoorOpen : MonoBehaviour
    {
        public GameObject doorL;
        public GameObject doorR;

        bool closeOK;
        Vector3 oldPosL;
        Vector3 oldPosR;

        // Use this for initialization
        void Start()
        {
            if (doorL == null) return;
            oldPosL = doorL.transform.localPosition;
            oldPosR = doorR.transform.localPosition;
            closeOK = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (doorL == null) return;

            if (closeOK == true)
            {
                if (doorR.transform.localPosition.x < 0)
                {
                    doorR.transform.localPosition += Vector3.right * Time.deltaTime * 0.5f;
                }
                if (doorL.transform.localPosition.x > 0)
                {
                    doorL.transform.localPosition += (-Vector3.right) * Time.deltaTime * 0.5f;
                }
                // From fully open at -0.8, doorR needs about 1.6 seconds to close.
                if (doorR.transform.localPosition.x >= 0)
                {
                    doorR.transform.localPosition = oldPosR;
                    doorL.transform.localPosition = oldPosL;
                    closeOK = false;
                }
            }
        }

        void OnTriggerStay(Collider other)
        {
            // Clearing closeOK on every stay step keeps the doors from closing while any collider
            // remains inside, even after another one has left.
            closeOK = false;
            if (doorL == null) return;
            if (doorR.transform.localPosition.x > -0.8f)
            {
                doorR.transform.localPosition += (-Vector3.right) * Time.deltaTime;
            }
            if (doorL.transform.localPosition.x < 0.8f)
            {
                doorL.transform.localPosition += Vector3.right * Time.deltaTime;
            }
        }

        void OnTriggerEnter(Collider other)
        {
        }

        void OnTriggerExit(Collider other)
        {
            closeOK = true;
        }

    }
}
