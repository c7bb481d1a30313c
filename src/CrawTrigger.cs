/*
 * Runs one play of a claw crane as a per-frame state machine inside the ToyCrawMoving coroutine,
 * which the caller must start with StartCoroutine after Start has fetched the HingeJoint. The claw
 * moves forward, sideways and down, then the claw arms close. OnTriggerEnter records the first
 * object tagged "Toy" touched while descending or closing. On grip the toy is parented, its
 * collider turned into a trigger and joined to the hinge. A timer worked out from horizontal
 * distance and a random roll may drop it on the way back; otherwise it is released at the end.
 * Finally resetCraw returns the claw home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrawTrigger : MonoBehaviour
{
    // 0 : wait
    // 1 : move forward
    // 2 : turn right
    // 3 : move down
    // 4 : turn left toy
    // 5 : move up
    // 6 : left right
    // 7 : move back
    // 8 : turn right many
    // 9 : reset
    public float crawState;

    public GameObject craw;
    public GameObject RightCraw;
    public GameObject LeftCraw;

    public GameObject catchToy;
    /// <summary>
    /// The HingeJoint must sit on this same object; connecting the toy's Rigidbody to it is what
    /// carries the toy.
    /// </summary>
    HingeJoint joint;

    // Use this for initialization
    void Start()
    {
        // Any stale toy link is cleared so the machine starts idle and empty at its home position.
        crawState = 0;
        resetCraw();
        joint = this.GetComponent<HingeJoint>();
        joint.connectedBody = null;
        catchToy = null;
    }

    void OnTriggerEnter(Collider other)
    {
        // crawState 3 and 4 are descending and closing, so only contact during those two phases
        // counts, and only the first toy, until catchToy is cleared.
        if (crawState >= 3 && crawState <= 4 && catchToy == null)
        {
            if (other.gameObject.tag == "Toy")
            {
                catchToy = other.gameObject;
            }
        }
    }

    public IEnumerator ToyCrawMoving()
    {
        // Each play clears the previous toy and joint first, so a run never inherits a grip.
        catchToy = null;
        joint.connectedBody = null;
        crawState = 1;
        resetCraw();
        float dist = 0;
        float timer = 0;

	    while(true) {

            // stop , blow toy
            if (crawState >= 5 && timer > 0)
            {
                // The drop countdown runs only from state 5 onward and only while timer is above
                // zero. A timer of 0 means the toy is never dropped early and is kept until state
                // 8.
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    // A toy dropped early gets its "Toy" tag back so a later play can grab it
                    // again.
                    if (catchToy != null) catchToy.tag = "Toy";
                    dropItem();
                }
            }

            // move craw forward
            if (crawState == 1)
            {
                craw.transform.position -= craw.transform.forward * Time.deltaTime * 0.1f;
                // At 0.1 per second the move from the home z of 0.4 to -0.3 takes about 7 seconds;
                // the sideways move to x -0.4 takes about 8.
                if (craw.transform.localPosition.z <= -0.3f)
                {
                    crawState = 2;
                }
            }
            // move craw right
            if (crawState == 2)
            {
                craw.transform.position -= craw.transform.right * Time.deltaTime * 0.1f;
                if (craw.transform.localPosition.x <= -0.4f)
                {
                    crawState = 3;
                }
            }
            // move craw down
            if (crawState == 3)
            {
                craw.transform.position += Vector3.down * Time.deltaTime * 0.15f;
                // The claw descends from y 1.4 to 0.9 at 0.15 per second, about 3.3 seconds.
                if (craw.transform.localPosition.y <= 1.4f - 0.5f)
                {
                    crawState = 4;
                }
            }
            // turn left
            if (crawState == 4)
            {
                // Rotate runs before the angle test, so on the first frame z already wraps from 0
                // to about 359.9 and the test stays false. Closing 20 degrees at 6 degrees per
                // second takes about 3.3 seconds to reach 340.
                RightCraw.transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * 6.0f);
                LeftCraw.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * 6.0f);
                if (RightCraw.transform.localEulerAngles.z <= 360 - 20)
                {
                    if (catchToy != null)
                    {
                        catchToy.tag = "Untagged";

                        var cf = catchToy.GetComponent<Rigidbody>();
                        if (cf != null)
                        {
                            Vector3 posToy = catchToy.transform.position; posToy.y = 0;
                            Vector3 posCraw = transform.position; posCraw.y = 0;
                            dist = Vector3.Distance(posToy, posCraw);
                            Debug.Log("dist = " + dist);

                            // Parenting makes the toy move with the claw. Turning only the first
                            // of its capsule, sphere or box colliders into a trigger stops it
                            // pushing against the claw while held.
                            catchToy.transform.SetParent(transform);
                            if (catchToy.GetComponent<CapsuleCollider>()) catchToy.GetComponent<CapsuleCollider>().isTrigger = true;
                            else if (catchToy.GetComponent<SphereCollider>()) catchToy.GetComponent<SphereCollider>().isTrigger = true;
                            else if (catchToy.GetComponent<BoxCollider>()) catchToy.GetComponent<BoxCollider>().isTrigger = true;

                            joint.connectedBody = cf;

                            // catch time judge by dist & rate
                            int rate = Random.Range(0, 10000);
                            float mul = Random.Range(0.8f, 1.2f);
                            timer = 0;
                            // Distance is measured flat on the ground, and the first branch that
                            // holds sets the timer. Any toy farther than 0.21 always drops after 1
                            // second (times 0.8–1.2). At dist 0.19 with rate 3500, the 0.18 branch
                            // fails its rate but the 0.15 branch passes, so the toy drops after
                            // 1.9 seconds. With rate 2500 every branch fails, the timer stays 0
                            // and the toy is held to the end. At 0.08 or less the timer is always
                            // 0.
                            if (dist > 0.21f) timer = 1f;
                            else if (dist > 0.2f && rate > 2000) timer = 1.4f;
                            else if (dist > 0.18f && rate > 3000) timer = 1.7f;
                            else if (dist > 0.15f && rate > 4000) timer = 1.9f;
                            else if (dist > 0.12f && rate > 4500) timer = 2f;
                            else if (dist > 0.10f && rate > 5000) timer = 2.1f;
                            else if (dist > 0.09f && rate > 7000) timer = 2.2f;
                            else if (dist > 0.08f && rate > 9000) timer = 2.6f;
                            else timer = 0;
                            // The random factor from 0.8 to 1.2 spreads drop times, so a 2-second
                            // timer becomes anything from 1.6 to 2.4.
                            timer *= mul;
                        }
                    }
                    crawState = 5;
                }
            }
            //  move craw up
            if (crawState == 5)
            {
                craw.transform.position += Vector3.up * Time.deltaTime * 0.15f;
                if (craw.transform.localPosition.y >= 1.4f)
                {
                    crawState = 6;
                }
            }
            // move right
            if (crawState == 6)
            {
                craw.transform.position += craw.transform.right * Time.deltaTime * 0.15f;
                if (craw.transform.localPosition.x >= 0.4f)
                {
                    crawState = 7;

                    // At the far side the held toy's collider becomes solid again while the joint
                    // still holds it.
                    if (catchToy != null)
                    {
                        if (catchToy.GetComponent<CapsuleCollider>()) catchToy.GetComponent<CapsuleCollider>().isTrigger = false;
                        else if (catchToy.GetComponent<SphereCollider>()) catchToy.GetComponent<SphereCollider>().isTrigger = false;
                        else if (catchToy.GetComponent<BoxCollider>()) catchToy.GetComponent<BoxCollider>().isTrigger = false;
                    }
                }
            }
            // move back
            if (crawState == 7)
            {
                craw.transform.position += craw.transform.forward * Time.deltaTime * 0.15f;
                if (craw.transform.localPosition.z >= 0.4f)
                {
                    crawState = 8;
                }
            }
            // fin
            if (crawState == 8)
            {
                RightCraw.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * 10.0f);
                LeftCraw.transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * 10.0f);
                // Opening adds 10 degrees per second, so going from 340 back past zero takes about
                // 2 seconds. The wrap to a small angle is what satisfies the "< 300" test.
                if (RightCraw.transform.localEulerAngles.z >= 360 || RightCraw.transform.localEulerAngles.z < 360 - 60)
                {
                    crawState = 9;
                    if (catchToy != null)
                    {
                        // The toy is untagged before release, so a toy handed out here cannot be
                        // grabbed again.
                        catchToy.tag = "Untagged";
                        dropItem();
                        joint.connectedBody = null;
                    }
                }
            }
            if (crawState == 9)
            {
                break;
            }
            yield return null;
	    }
        // Going back to state 0 also stops OnTriggerEnter from recording toys until the next play.
        crawState = 0;
        catchToy = null;
        resetCraw();
        joint.connectedBody = null;
    }

    void resetCraw()
    {
        // The home position (0.4, 1.4, 0.4) is exactly where states 5–7 stop, and both claw arms
        // return to zero rotation.
        craw.transform.localPosition = new Vector3(0.4f, 1.4f, 0.4f);

        RightCraw.transform.localRotation = Quaternion.EulerAngles(0,0,0);
        LeftCraw.transform.localRotation = Quaternion.EulerAngles(0, 0, 0);
    }

    void dropItem()
    {
        if (catchToy == null) return;
        catchToy.transform.parent = null;
        joint.connectedBody = null;

        if (catchToy.GetComponent<CapsuleCollider>()) catchToy.GetComponent<CapsuleCollider>().isTrigger = false;
        else if (catchToy.GetComponent<SphereCollider>()) catchToy.GetComponent<SphereCollider>().isTrigger = false;
        else if (catchToy.GetComponent<BoxCollider>()) catchToy.GetComponent<BoxCollider>().isTrigger = false;

        catchToy = null;
    }
}
