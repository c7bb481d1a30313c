/*
 * Drives character behaviour from the physics step and from coroutines that callers start with
 * StartCoroutine. FixedUpdate pushes a rigidbody across the ground along camera-relative input
 * while skiing. The coroutines share the character's held item (holdItem), its aim point
 * (gunTarget) and the shared Main.ch and Main.chcc tables, which they index by character number.
 * Index 2 is treated specially throughout: it is the position anchor for the lover, it is skipped
 * when thanking and burying, and characters look at it. DigFill and the sand object (sunaObj)
 * share count and flag, so five digs switch the hole to fill mode and five fills close it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Ski movement runs only for the character whose no is 2, and only while it is skiing, not
        /// frozen and alive.
        /// </summary>
        void FixedUpdate()
        {
            if(no == 2)
            {
                if (isSki && !freeze)
                {
                    if (skiRb != null)
                    {
                        if (!isDead)
                        {
                            // The rigidbody's spin is cancelled, and this transform is pinned back
                            // to its parent's origin every step, so only the root moves and turns.
                            skiRb.angularVelocity = Vector3.zero;
                            transform.localPosition = Vector3.zero;
                            transform.localRotation = Quaternion.identity;
                            isJump = false;
                            if (anim != null)
                            {
                                anim.SetInteger("FlyMove", 0);
                            }

                            // Without this guard, v could be zero and LookRotation would have no
                            // direction to face.
                            if (ax != 0 || ay != 0)
                            {
                                var v = cameraTransform.right * ax + cameraTransform.forward * ay;
                                Quaternion heading = Quaternion.LookRotation(v);
                                // Only the yaw of the input direction is used, so the root never
                                // tilts. Inside FixedUpdate, Time.deltaTime equals the fixed step,
                                // so at 0.02 s the root closes 20% of the remaining angle each
                                // step.
                                transform.root.rotation = Quaternion.Lerp(transform.root.rotation, Quaternion.Euler(0, heading.eulerAngles.y, 0), 10 * Time.deltaTime);
                                // The input is squared and scaled, then capped. For example, 0.5
                                // and 0.5 give 1.75, which is kept. Full diagonal input (1 and 1)
                                // gives 7, and 3.0 to 3.5 also lands on 3.5, so 3.5 is the
                                // ceiling.
                                speed = (ax * ax + ay * ay) * 3.5f;
                                if (speed >= 3f)
                                {
                                    speed = 3.5f;
                                }
                                // Below 5 units per second the push is strong. At speed 3.5 with a
                                // 0.02 s step it adds 1.12 per step, and above that speed only
                                // 0.245, so acceleration tapers off instead of stopping.
                                if(skiRb.velocity.magnitude < 5f)
                                {
                                    skiRb.AddForce(transform.root.forward * speed * 16f * Time.fixedDeltaTime, ForceMode.VelocityChange);
                                }
                                else
                                {
                                    skiRb.AddForce(transform.root.forward * speed * 3.5f * Time.fixedDeltaTime, ForceMode.VelocityChange);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the baseball state, then sweeps the bat's yaw from 180 to 0 over 1.3 seconds. At
        /// 0.65 s left the yaw is 90. The bat is snapped back to 180 when the loop ends.
        /// </summary>
        IEnumerator bat0Swing()
        {
            main.stateBaseBall = 2;
            float timer = 1.3f;
            main.bat0.transform.localRotation = Quaternion.Euler(0, 180, 0);
            while (timer > 0f)
            {
                main.bat0.transform.localRotation = Quaternion.Euler(0, timer * 180f / 1.3f, 0);
                timer -= Time.deltaTime;
                yield return null;
            }
            main.bat0.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        /// <summary>
        /// After the delay, releases the held item as a projectile and clears the hand.
        /// </summary>
        IEnumerator shootBall(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The item may have been dropped during the delay, so nothing is thrown.
            if (holdItem == null)
            {
                yield break;
            }
            playSound(main.se27);
            GameObject target = holdItem;
            target.transform.parent = null;
            Rigidbody rb = target.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = false;
                // Only the first collider type found is made solid, so the ball can hit things in
                // flight.
                if (target.GetComponent<SphereCollider>())
                {
                    target.GetComponent<SphereCollider>().isTrigger = false;
                }
                else if (target.GetComponent<BoxCollider>())
                {
                    target.GetComponent<BoxCollider>().isTrigger = false;
                }
                else if (target.GetComponent<CapsuleCollider>())
                {
                    target.GetComponent<CapsuleCollider>().isTrigger = false;
                }
                // The multiplier scales the base speed of 10. An item named bball flies at 5, the
                // others at 10. The name also picks the lifetime given to ball2.timer.
                float speed = 1f;
                ball2 b = target.GetComponent<ball2>();
                b.owner = no;
                if (holdItem.name == "sball")
                {
                    b.timer = 4f;
                }
                else if (holdItem.name == "vball")
                {
                    b.timer = 3f;
                }
                else if (holdItem.name == "bball")
                {
                    speed = 0.5f;
                    b.timer = 3f;
                }
                // If the character faces away from the camera view (negative dot product), the
                // throw goes straight ahead. Otherwise it heads from one unit above the character
                // toward gunTarget.
                var dot = Vector3.Dot(transform.forward, cameraTransform.forward);
                if (dot < 0)
                {
                    rb.velocity = transform.forward * 10f * speed;
                }
                else
                {
                    rb.velocity = (gunTarget.position - (transform.position + Vector3.up)).normalized * 10f * speed;
                }
            }
            // The hand is cleared even when the item has no Rigidbody, so the item is detached but
            // not launched.
            AimWeaponOff();
            isItemHave = -1;
            holdItem = null;
        }

        /// <summary>
        /// Works like shootBall, but it fires a freshly loaded tball and leaves holdItem in the
        /// hand.
        /// </summary>
        IEnumerator serveTennis(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (holdItem == null)
            {
                yield break;
            }
            playSound(main.se27);
            GameObject target = (GameObject)GameObject.Instantiate(Resources.Load("tball"));
            // Stripping the clone suffix leaves the instance named exactly like its resource.
            target.name = target.name.Replace("(Clone)", string.Empty);
            target.transform.position = transform.position + Vector3.up;
            // Waits one frame after spawning before the physics setup and launch.
            yield return null;
            float speed = 1f;
            Rigidbody rb = target.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = false;
                if (target.GetComponent<SphereCollider>())
                {
                    target.GetComponent<SphereCollider>().isTrigger = false;
                }
                else if (target.GetComponent<BoxCollider>())
                {
                    target.GetComponent<BoxCollider>().isTrigger = false;
                }
                else if (target.GetComponent<CapsuleCollider>())
                {
                    target.GetComponent<CapsuleCollider>().isTrigger = false;
                }
                ball2 b = target.GetComponent<ball2>();
                b.owner = no;
                b.timer = 3f;
                var dot = Vector3.Dot(transform.forward, cameraTransform.forward);
                if (dot < 0)
                {
                    rb.velocity = transform.forward * 10f * speed;
                }
                else
                {
                    rb.velocity = (gunTarget.position - (transform.position + Vector3.up)).normalized * 10f * speed;
                }
            }
        }
        /// <summary>
        /// Moves the lover next to character 2 when it is close enough. Every condition must pass,
        /// or nothing happens.
        /// </summary>
        void loverComeOn()
        {
            if (lover >= 0)
            {
                // Skipped while the lover is the one being dragged (isDrag2).
                if (isDrag2 != lover)
                {
                    if (!Main.chcc[lover].isDead)
                    {
                        if (!Main.chcc[lover].isSleep)
                        {
                            if (Main.chcc[lover].type < 50)
                            {
                                float distance = Vector3.Distance(transform.position, Main.ch[lover].transform.position);
                                if (distance <= 3f)
                                {
                                    // Places the lover 0.5 units to the right of character 2,
                                    // facing the same way, and starts the Seiza animation with a
                                    // zero-length blend.
                                    Main.ch[lover].transform.position = Main.ch[2].transform.position + Main.ch[2].transform.right * 0.5f;
                                    Main.ch[lover].transform.rotation = Main.ch[2].transform.rotation;
                                    Main.chcc[lover].anim.CrossFade("Seiza", 0f);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// isJump2 acts as a request flag. Every exit path clears it, so a new jump can be
        /// requested afterwards.
        /// </summary>
        public IEnumerator Jump(int no2)
        {
            // Refuses to jump if the character has no cc, was not requested to jump, or already
            // has isJump set.
            if (Main.chcc[no2].cc == null || Main.chcc[no2].isJump2 == false || Main.chcc[no2].isJump)
            {
                Main.chcc[no2].isJump2 = false;
                yield break;
            }
            // Speed and facing are captured before the 0.3 s wind-up, so changes during the jump
            // don't bend the arc. Note that speed is read from this instance, not from character
            // no2.
            var speed0 = speed;
            var fw = Main.ch[no2].transform.forward;
            yield return new WaitForSeconds(0.3f);
            // The rise lasts a fixed 30 frames, so its height depends on the frame time. With
            // speed0 at 0 it is 2.5 units at 60 fps and 5 at 30 fps.
            for (int i = 0; i < 30; i++)
            {
                Main.chcc[no2].cc.Move(fw * Time.deltaTime * (1.5f + speed0) + Vector3.up * Time.deltaTime * (5f+speed0));
                yield return null;
            }
            // The fall lasts at most 20 frames at 5 units per second and stops early once the
            // character is grounded.
            for (int i = 0; i < 20; i++)
            {
                Main.chcc[no2].cc.Move(fw * Time.deltaTime * (1.5f + speed0) + Vector3.down * Time.deltaTime * 5f);
                yield return null;
                if (Main.chcc[no2].cc.isGrounded)
                {
                    break;
                }
            }
            Main.chcc[no2].isJump2 = false;
        }

        /// <summary>
        /// Character 2 never thanks itself. The checks run after a one-second wait, so they see the
        /// state at that moment.
        /// </summary>
        public IEnumerator ThankYou(int no2)
        {
            if(no2 == 2)
            {
                yield break;
            }
            // The target needs isNoRagDoll set and must not be dead, asleep, type 50 or above, or
            // exiting.
            yield return new WaitForSeconds(1f);
            if (!Main.chcc[no2].isNoRagDoll)
            {
                yield break;
            }
            if (Main.chcc[no2].isDead)
            {
                yield break;
            }
            if (Main.chcc[no2].sleep)
            {
                yield break;
            }
            if (Main.chcc[no2].type >= 50)
            {
                yield break;
            }
            if (Main.chcc[no2].isExit)
            {
                yield break;
            }
            // Setting wait holds the character for the greeting. It is released only after about 6
            // more seconds: 3 spent looking at character 2 and 3 idle.
            Main.chcc[no2].wait = true;
            if (Main.English)
            {
                Main.chcc[no2].showTalkText("Thank you!");
            }
            else
            {
                Main.chcc[no2].showTalkText("ありがとう");
			}
			Main.chcc[no2].anim.SetTrigger("Greet2");
			float timer = 3f;
            // LookAtNow is called every frame so the character keeps facing character 2 while it
            // moves.
            while(timer > 0f)
            {
                Main.chcc[no2].LookAtNow(2);
                timer -= Time.deltaTime;
                yield return null;
            }
            yield return new WaitForSeconds(3f);
            Main.chcc[no2].wait = false;
        }

        /// <summary>
        /// Each call is one dig or one fill on the current sand spot, chosen by suna.flag.
        /// </summary>
        IEnumerator DigFill()
        {
            if(triggerItemObj == null || sunaObj == null)
            {
                yield break;
            }
            // Both objects are copied to locals, so changing triggerItemObj or sunaObj during the
            // wait does not redirect this action.
            var target = triggerItemObj;
            var suna = sunaObj;
            yield return new WaitForSeconds(1.0f);
            // flag true means the hole is fully dug and this call fills it.
            if (suna.flag)
            {
                for (int i = 0; i < 100; i++)
                {
                    // Spawns 100 sand pieces under target. The offsets are scaled by 0.8 to within
                    // ±1.6 in x and ±0.8 in y and z around the parent, with y fixed at 1.
                    var pos = new Vector3(Random.Range(-2f, 2f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                    var pos2 = target.transform.parent.transform.position;
                    pos2.y = 1f;
                    var sand = GameObject.Instantiate(Resources.Load("suna"), target.transform) as GameObject;
                    sand.transform.position = pos2 + pos * 0.8f;
                }
                // Filling takes as many calls as digging did: count goes down from 5, and the hole
                // closes when it reaches 0.
                suna.count--;
                if (suna.count <= 0)
                {
                    target.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, 0f);
                    main.AllDestroy2(target);
                    suna.count = 0;
                    suna.flag = false;
                    // When the hole closes, index 2 and empty slots are skipped. Anyone dead or
                    // asleep within 2 units of the hole's parent is buried.
                    for (int i = 0; i < Main.ch.Count; i++)
                    {
                        if(Main.chcc[i] == null)
                        {
                            continue;
                        }
                        if(i == 2)
                        {
                            continue;
                        }
                        // Awake, living characters are left alone.
                        if (!Main.chcc[i].isDead && !Main.chcc[i].sleep)
                        {
                            continue;
                        }
                        float distance = Vector3.Distance(Main.ch[i].transform.position, target.transform.parent.transform.position);
                        Debug.Log("no=" + i + " d=" + distance);
                        if (distance < 2f)
                        {
                            // A sleeping (not dead) character is killed first with noBloodkill.
                            // Then its visible renderers are hidden.
                            if (!Main.chcc[i].isDead)
                            {
                                Main.chcc[i].noBloodkill(Main.ch[i].transform.forward, 10f, 0f);
                            }
                            if (Main.chcc[i].skinRender)
                            {
                                Main.chcc[i].skinRender.enabled = false;
                            }
                            if (Main.chcc[i].myHair)
                            {
                                Main.chcc[i].myHair.enabled = false;
                            }
                            if (Main.chcc[i].myHair2)
                            {
                                Main.chcc[i].myHair2.enabled = false;
                            }
                            if (Main.chcc[i].myHair3)
                            {
                                Main.chcc[i].myHair3.enabled = false;
                            }
                            if (Main.chcc[i].myMegane)
                            {
                                Main.chcc[i].myMegane.enabled = false;
                            }
                            if (Main.chcc[i].armBand)
                            {
                                Main.chcc[i].armBand.enabled = false;
                            }
                            // isExit also makes ThankYou ignore the character from now on.
                            Main.chcc[i].isExit = true;
                        }
                    }
                }
            }
            else
            {
                // Each dig lowers the target by 0.04 in local z. Five digs lower it by 0.2 in
                // total, and closing the hole resets z to 0.
                target.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, target.transform.localPosition.z - 0.04f);
                suna.count++;
                // The count is clamped at 5 and the spot switches to fill mode, so the next call
                // fills instead of digging.
                if(suna.count >= 5)
                {
                    suna.count = 5;
                    suna.flag = true;
                }
            }
        }

    }
}
