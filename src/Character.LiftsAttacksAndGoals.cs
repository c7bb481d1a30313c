/*
 * Runs timed character actions as Unity coroutines and helper methods on the partial Character
 * class. Lift rides ease the root between two scene markers. Knife and syringe attacks act on
 * another character by index through the shared Main.chcc and Main.ch arrays, and item or body
 * drops and throws detach the held object and hand it to physics. Costume numbers are picked from
 * type, sex, model and the environment's uniform settings, then passed to main.setupHair. newGoal0
 * and newGoal stop every coroutine on this component before restarting eventSystem, and a
 * fixed-size stack saves and restores state around talks.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Carries this character from liftStart to liftGoal. It snaps the root to the start and
        /// freezes it, makes a ski rigidbody kinematic so physics does not fight the movement, and
        /// plays the sitting pose. It then eases toward the goal each frame until it is within 2
        /// units, and snaps onto it.
        /// </summary>
        IEnumerator moveLift()
        {
            transform.root.position = main.liftStart.transform.position;
            freeze = true;
            if (isSki)
                transform.root.gameObject.GetComponent<Rigidbody>().isKinematic = true;

            anim.SetBool("SitDown", true);
            while (true)
            {
                // Lerp with deltaTime*0.3 closes a fixed fraction of the remaining gap each frame,
                // so the speed falls as the goal nears. At 60 fps that is about 0.5% of the gap
                // per frame, and the 2-unit exit ends an approach that would otherwise never quite
                // arrive.
                transform.root.position = Vector3.Lerp(transform.root.position, main.liftGoal.transform.position, Time.deltaTime * 0.3f);
                yield return null;
                float dist = Vector3.Distance(transform.root.position, main.liftGoal.transform.position);
                if (dist < 2.0f)
                    break;
            }
            // The snap removes the gap of up to 2 units left by the early exit.
            transform.root.position = main.liftGoal.transform.position;

            anim.SetBool("SitDown", false);
            // Kinematic is released only after the final snap, so the body starts physics at the
            // goal.
            if (isSki)
                transform.root.gameObject.GetComponent<Rigidbody>().isKinematic = false;

            // freeze is cleared last; if the coroutine is stopped before this point, the character
            // stays frozen and seated until other code changes those flags.
            freeze = false;
            yield break;
        }
        /// <summary>
        /// The same ride as moveLift in the opposite direction, from liftGoal back to liftStart,
        /// with the same 2-unit stop and final snap.
        /// </summary>
        IEnumerator moveLift2()
        {
            transform.root.position = main.liftGoal.transform.position;
            freeze = true;
            if (isSki)
                transform.root.gameObject.GetComponent<Rigidbody>().isKinematic = true;

            anim.SetBool("SitDown", true);
            while (true)
            {
                transform.root.position = Vector3.Lerp(transform.root.position, main.liftStart.transform.position, Time.deltaTime * 0.3f);
                yield return null;
                float dist = Vector3.Distance(transform.root.position, main.liftStart.transform.position);
                if (dist < 2.0f)
                    break;

            }
            transform.root.position = main.liftStart.transform.position;
            anim.SetBool("SitDown", false);
            if (isSki)
                transform.root.gameObject.GetComponent<Rigidbody>().isKinematic = false;

            freeze = false;
            yield break;
        }

        #region Zombie weapon
        /// <summary>
        /// Turns this character toward character no2 every frame for 3.2 seconds. It then spawns
        /// blood at no2's torso and deals a getDamage2 hit with values 10 and 60 along this
        /// character's forward direction. Both freeze flags are cleared at the end, whatever the
        /// hit did.
        /// </summary>
        IEnumerator KnifeAttack(int no2)
        {
            // Counting down by deltaTime makes the wind-up 3.2 seconds of game time at any frame
            // rate, and calling LookAtNow each frame keeps the facing on a moving target.
            float stab_timer = 3.2f;
            while (stab_timer > 0.0f)
            {
                stab_timer -= Time.deltaTime;
                LookAtNow(no2);
                yield return null;
            }

            main.getBloodFlush(Main.chcc[no2].playerTorso.transform.position, Main.ch[no2]);
            Main.chcc[no2].getDamage2(no, "Spine", Main.chcc[no2].playerTorso.transform.position, this.transform.forward, 10, 60.0f);
            Main.chcc[no2].freeze = false;
            this.freeze = false;

            yield break;
        }
        /// <summary>
        /// Injects the held syringe into character no2, and does nothing if the syringe is empty.
        /// Otherwise it is marked empty at once. After 1.6 seconds the syringe material is cleared,
        /// both characters are unfrozen, the talk text names the drug, and a branch on the
        /// syringe's no applies the effect, most after a further 5-second delay.
        /// </summary>
        IEnumerator SyringeAttack(int no2)
        {
            Syringe syr = holdItem.GetComponent<Syringe>();

            if (!syr.empty)
            {
                // Marking empty before the wait means a second attack started during the 1.6
                // seconds finds the syringe spent and cannot inject the same dose again.
                syr.empty = true;
                yield return new WaitForSeconds(1.6f);

                // The item may be dropped or thrown during the wait, since those routines null
                // holdItem; the effect is then abandoned and the dose stays spent.
                if (holdItem == null)
                    yield break;

                MeshRenderer smesh = holdItem.GetComponent<MeshRenderer>();
                Material smat = smesh.material;
                // Assigning material changes only this renderer, so other syringes keep their
                // look.
                smesh.material = main.syringeMat[0]; //clear

                Main.chcc[no2].freeze = false;
                this.freeze = false;

                if (Main.English)
                    showTalkText("I injected " + syr.mname);
                else
                    showTalkText(syr.mname + "注入");

                #region effect
                // Branch 0 also needs main.caniOS(). When that returns false, no 0 matches no
                // branch below, and the injection has no effect beyond the message.
                if (syr.no == 0 && main.caniOS())
                {
                    if (!Main.chcc[no2].isDead)
                    {
                        // For a living target: after 5 seconds it is held in the APPREHENDED pose
                        // with wait set. After 5 more seconds it takes a getDamage2 hit with
                        // values 0 and 200, 10 seconds after the message in total.
                        yield return new WaitForSeconds(5.0f);

                        Main.chcc[no2].wait = true;
                        Main.chcc[no2].anim.SetBool("APPREHENDED", true);
                        yield return new WaitForSeconds(5.0f);

                        Main.chcc[no2].getDamage2(no, "Spine", Main.chcc[no2].playerTorso.transform.position, this.transform.forward, 0, 200.0f);

                        Main.chcc[no2].wait = false;
                    }

                    yield break;
                }
                else if (syr.no == 1)
                {
                    // Branch 1 acts only on a dead target. Heal and then ThankYou are started on
                    // no2's own component, 4 and then 1.5 more seconds later, so they run on the
                    // target rather than on the injector.
                    if (Main.chcc[no2].isDead)
                    {
                        yield return new WaitForSeconds(4.0f);
                        Main.chcc[no2].StartCoroutine(Heal(no2));

                        yield return new WaitForSeconds(1.5f);
                        Main.chcc[no2].StartCoroutine(ThankYou(no2));
                    }

                    yield break;
                }
                else if (syr.no == 2)
                {
                    // Branch 2 has two cases. An awake living target falls asleep after 5 seconds.
                    // One that is already asleep just has sleepTimer reset to 300, with no delay.
                    if (!Main.chcc[no2].sleep && !Main.chcc[no2].isDead)
                    { 
                        yield return new WaitForSeconds(5.0f);

                        Main.chcc[no2].sleep = true;
                        // The animator is disabled so it stops posing the model once the ragdoll
                        // is restored below.
                        if (Main.chcc[no2].anim && Main.chcc[no2].anim.enabled)
                            Main.chcc[no2].anim.enabled = false;

                        // NavMesh agent becomes noEffect
                        if (Main.chcc[no2].agent && Main.chcc[no2].agent.enabled)
                        {
                            // updatePosition and updateRotation are turned off before the agent is
                            // disabled, so the agent no longer moves the transform.
                            Main.chcc[no2].agent.updatePosition = false;
                            Main.chcc[no2].agent.updateRotation = false;
                            Main.chcc[no2].agent.enabled = false;
                        }                     
                        Main.chcc[no2].restoreRagDoll(no2, false, false);
                        // The body's current height is kept in dropPositionY.
                        Main.chcc[no2].dropPositionY = Main.ch[no2].transform.position.y;

                        Main.chcc[no2].showTalkText("ZZzzz");
                        Main.chcc[no2].sleepTimer = 300.0f;
                        // Setting murderNo to -1 drops whatever character index the sleeper held
                        // there.
                        Main.chcc[no2].murderNo = -1;

                        // This stops every coroutine on the sleeper's own component, ending its
                        // current behaviour. Coroutines running on other components are
                        // unaffected.
                        Main.chcc[no2].StopAllCoroutines();
                    }
                    else if (Main.chcc[no2].sleep && !Main.chcc[no2].isDead)
                    {
                        Main.chcc[no2].showTalkText("ZZzzz");
                        Main.chcc[no2].sleepTimer = 300.0f;
                        Main.chcc[no2].murderNo = -1;
                    }

                    yield break;
                }
                
                else if (syr.no == 3)
                {
                    // Branch 3 works only on a living target with type below 50. After a 5-second
                    // delay and 5 seconds held in APPREHENDED, the pose is released, murderNo is
                    // cleared and makeZombie converts it.
                    if (Main.chcc[no2].type < 50 && !Main.chcc[no2].isDead)
                    {
                        yield return new WaitForSeconds(5.0f);

                        Main.chcc[no2].wait = true;
                        Main.chcc[no2].anim.SetBool("APPREHENDED", true);
                        yield return new WaitForSeconds(5.0f);

                        Main.chcc[no2].wait = false;
                        Main.chcc[no2].anim.SetBool("APPREHENDED", false);
                        Main.chcc[no2].murderNo = -1;
                        Main.chcc[no2].makeZombie(no2);                    
                    }

                    yield break;
                }

                else if (syr.no == 4)
                {
                    if (Main.chcc[no2].type < 50 && !Main.chcc[no2].isDead)
                    {
                        yield return new WaitForSeconds(5.0f);
                        // Adds 50 to urine on a living target with type below 50 after 5 seconds;
                        // a value of 30 becomes 80.
                        Main.chcc[no2].urine += 50.0f;
                    }
                    yield break;
                }
                else if (syr.no == 5) // zombie restore
                {
                    // Branch 5 reverses the type change for living targets above type 50. Type 50
                    // fails the strict comparison and 54 is excluded outright, matching the early
                    // returns in RestoreZombie.
                    if (Main.chcc[no2].type > 50 && !Main.chcc[no2].isDead && Main.chcc[no2].type != 54)
                    {
                        yield return new WaitForSeconds(5.0f);

                        RestoreZombie(no2);
                        yield return new WaitForSeconds(5.0f);

                        // RestoreZombie leaves the target frozen and saying its line. Five seconds
                        // later it is released and thanks the injector through its own ThankYou
                        // coroutine.
                        Main.chcc[no2].freeze = false;
                        Main.chcc[no2].murderNo = -1;

                        Main.chcc[no2].StartCoroutine(ThankYou(no2));                       
                    }
                    yield break;
                }

                // Branch 6 sets hungry to 100 on a living target after 5 seconds.
                if (syr.no == 6)
                {
                    if (!Main.chcc[no2].isDead)
                    {
                        yield return new WaitForSeconds(5.0f);
                        Main.chcc[no2].hungry = 100.0f;
                    }
                    yield break;
                }
                else if (syr.no == 7)
                {
                    // Branch 7 acts at once, with no delay and no isDead check, filling hp to
                    // hpMax.
                    Main.chcc[no2].hp = Main.chcc[no2].hpMax;
                    yield break;
                }
                else if (syr.no == 8)
                {
                    // Branches 8 and 9 skip types 45, 47 and 54 and characters without skinRender.
                    // They act at once: the target is frozen, its animation stopped with speed 0
                    // and its first two skin materials replaced, with isIced and isRocked kept
                    // mutually exclusive.
                    if (Main.chcc[no2].type != 45 && Main.chcc[no2].type != 47 && Main.chcc[no2].type != 54 && Main.chcc[no2].skinRender != null)
                    {
                        Main.chcc[no2].freeze = true;
                        Main.chcc[no2].isIced = true;
                        Main.chcc[no2].isRocked = false;
                        Main.chcc[no2].anim.speed = 0.0f;
                        // materials returns a copy of the array, so the edited array has to be
                        // written back. Writing it to sharedMaterials puts main.iced itself on the
                        // renderer, and at least two material slots are required.
                        Material[] mats = Main.chcc[no2].skinRender.materials;
                        mats[0] = main.iced;
                        mats[1] = main.iced;
                        Main.chcc[no2].skinRender.sharedMaterials = mats;
                    }
                    yield break;
                }
                else if (syr.no == 9)
                {
                    if (Main.chcc[no2].type != 45 && Main.chcc[no2].type != 47 && Main.chcc[no2].type != 54 && Main.chcc[no2].skinRender != null)
                    {
                        Main.chcc[no2].freeze = true;
                        Main.chcc[no2].isRocked = true;
                        Main.chcc[no2].isIced = false;
                        Main.chcc[no2].anim.speed = 0.0f;

                        // The same material swap as the ice branch, using main.petrify.
                        Material[] mats = Main.chcc[no2].skinRender.materials;
                        mats[0] = main.petrify;
                        mats[1] = main.petrify;

                        Main.chcc[no2].skinRender.sharedMaterials = mats;
                    }

                    yield break;
                }
                #endregion     
            }
        }

        /// <summary>
        /// Turns character no2 back from a type above 50. It returns early for a negative index,
        /// for types below 50, and for types 50 and 54. It then maps the type back, completes
        /// mission 11, announces the change through character 2's message, resets the animator to
        /// idle, freezes the character, updates its name status and, for AI-run characters,
        /// restarts goal logic.
        /// </summary>
        void RestoreZombie(int no2)
        {
            if (no2 < 0)
                return;
            if (Main.chcc[no2].type < 50)
                return;
            if (Main.chcc[no2].type == 50)
                return;
            if (Main.chcc[no2].type == 54)
                return;

            // Types 52, 53, 55, 56 and 57 map to fixed types. Any other type, such as 51, is
            // chosen by index relative to TeacherStartNo and classMax, then by the fixed indexes
            // 64 and 67, and an index matching none keeps its type. With TeacherStartNo 20 and
            // classMax 20, index 40 becomes type 2 and index 30 becomes type 1.
            if (Main.chcc[no2].type == 52)
                Main.chcc[no2].type = 45;
            else if (Main.chcc[no2].type == 53)
                Main.chcc[no2].type = 47;
            else if (Main.chcc[no2].type == 55)
                Main.chcc[no2].type = 48;
            else if (Main.chcc[no2].type == 57)
                Main.chcc[no2].type = 46;
            else if (Main.chcc[no2].type == 56)
                Main.chcc[no2].type = 49;
            else if (no2 < Main.TeacherStartNo)
                Main.chcc[no2].type = 0; // student boy
            else if (no2 == Main.TeacherStartNo + Main.classMax)
                Main.chcc[no2].type = 2;
            else if (no2 < Main.TeacherStartNo + Main.classMax)
                Main.chcc[no2].type = 1; // student girl
            else if (no2 == Main.TeacherStartNo + Main.classMax + 1)
                Main.chcc[no2].type = 3;
            else if (no2 == Main.TeacherStartNo + Main.classMax + 2)
                Main.chcc[no2].type = 4;
            else if (no2 == Main.TeacherStartNo + Main.classMax + 3)
                Main.chcc[no2].type = 40;
            else if (no2 == Main.TeacherStartNo + Main.classMax + 4)
                Main.chcc[no2].type = 41;
            else if (no2 == 64)
                Main.chcc[no2].type = 5;
            else if (no2 == 67)
                Main.chcc[no2].type = 44;

            main.SetMissionComplete(11); // mission

            // showMessage
            if (Main.English)
                Main.chcc[2].showMessage("#" + (no2 + 1) + " " + getName(no2) + " restored");
            else
                Main.chcc[2].showMessage("#" + (no2 + 1) + " " + getName(no2) + "が人間に戻った");

            // When anim is null but mecanim exists, the Animator is looked up there so the zombie
            // flags below can still be reset.
            if (Main.chcc[no2].anim == null && Main.chcc[no2].mecanim != null)
                Main.chcc[no2].anim = Main.chcc[no2].mecanim.GetComponent<Animator>();

            if (Main.chcc[no2].anim != null)
            {
                Main.chcc[no2].anim.SetBool("Zombie", false);
                Main.chcc[no2].anim.SetBool("ZomCrawl", false);
                Main.chcc[no2].anim.SetBool("ZomWalk", false);
                Main.chcc[no2].anim.SetBool("ZomEat", false);
                // A CrossFade with duration 0 switches straight to idle instead of blending out of
                // the zombie pose.
                Main.chcc[no2].anim.CrossFade("idle", 0);
            }

            Main.chcc[no2].freeze = true;

            // talk
            if (Main.English)
                Main.chcc[no2].showTalkText("What?");
            else if (Main.chcc[no2].sex == 0)
                Main.chcc[no2].showTalkText("あれ？\n私どうしたの？");
            else //male
                Main.chcc[no2].showTalkText("あれ？\n俺どうしたの？");

            UpdateStatusName(no2); // update nameType

            // AI characters, and the player when Main.Auto is on, get state 0 and a new goal. A
            // manually controlled player gets no goal, but its CharacterController is re-enabled
            // below.
            if (no2 != playerNo || Main.Auto)
            {
                Main.chcc[no2].state = 0;
                Main.chcc[no2].newGoal();
            }

            if (no2 == playerNo)
                Main.chcc[no2].cc.enabled = true;
        }

        #endregion

        #region item operation
        // item
        IEnumerator ItemRolling()
        {
            // Rolls the held item forward. The held-item number is cleared at once and Swing3
            // plays. After two frames plus 0.9 seconds, the item is unparented, made non-kinematic
            // and solid, and given an impulse of 25 forward and 4 down.
            if (holdItem == null)
                yield break;
            int itemNo = isItemHave;
            isItemHave = -1;
            yield return null;
            anim.SetTrigger("Swing3");
            yield return null;
            yield return new WaitForSeconds(0.9f);

            holdItem.transform.parent = null;
            holdItem.GetComponent<Rigidbody>().isKinematic = false;
            // Only the first collider type found is switched from trigger to solid, checked in the
            // order box, capsule, sphere.
            if (holdItem.GetComponent<BoxCollider>())
                holdItem.GetComponent<BoxCollider>().isTrigger = false;
            else if (holdItem.GetComponent<CapsuleCollider>())
                holdItem.GetComponent<CapsuleCollider>().isTrigger = false;
            else if (holdItem.GetComponent<SphereCollider>())
                holdItem.GetComponent<SphereCollider>().isTrigger = false;

            // force
            holdItem.GetComponent<Rigidbody>().AddForce(this.transform.forward * 25.0f + Vector3.down * 4.0f, ForceMode.Impulse);

            isItemHave = itemNo;
            isItemHave = -1;
            holdItem = null;
        }
        /// <summary>
        /// Releases the held item, optionally as a throw. Aiming is turned off for the player, the
        /// held-item number is cleared, and bombs, mines and fireworks are armed. In throw mode
        /// Swing3 plays and 0.4 seconds pass. The item is then unparented and made solid, and if it
        /// has a Rigidbody it gets gravity and, when thrown, an impulse of 10 forward and 3 up.
        /// </summary>
        IEnumerator ItemDrop(bool throwMode)
        {
            if (holdItem == null)
                yield break;

            if (isAimWeapon() && no == playerNo)
                AimWeaponOff();

            int holdItemNo = isItemHave;
            isItemHave = -1;

            // especial condition
            if (holdItem.name == "TimeBomb" || holdItem.name == "BigTimeBomb")
                holdItem.GetComponent<TimeBomb>().trigger = true;
            if (holdItem.name == "Mine" || holdItem.name == "BigMine")
                holdItem.GetComponent<Mime>().trigger = true;
            // Fireworks get a 5-second timer rather than a trigger flag.
            if (holdItem.name == "FireWorks")
                holdItem.GetComponent<FireWorks>().timer = 5.0f;

            if (throwMode)
            {
                anim.SetTrigger("Swing3");
                yield return new WaitForSeconds(0.4f);
            }

            holdItem.transform.parent = null;
            if (holdItem.GetComponent<BoxCollider>())
                holdItem.GetComponent<BoxCollider>().isTrigger = false;
            else if (holdItem.GetComponent<CapsuleCollider>())
                holdItem.GetComponent<CapsuleCollider>().isTrigger = false;
            else if (holdItem.GetComponent<SphereCollider>())
                holdItem.GetComponent<SphereCollider>().isTrigger = false;

            Rigidbody rb = holdItem.GetComponent<Rigidbody>();
            // Without a Rigidbody the item is only unparented and stays where it was released.
            if (rb != null)
            {
                rb.isKinematic = false;
                rb.useGravity = true;
                if (throwMode)
                    rb.AddForce(this.transform.forward * 10.0f + Vector3.up * 3.0f, ForceMode.Impulse);
            }
            holdItem = null;
        }
        #endregion

        #region Body throw action

        /// <summary>
        /// Throws the dragged body; isDrag holds its character index, or a negative value when
        /// nothing is dragged. The character stands up and Swing3 plays. After two frames plus 0.4
        /// seconds the drag is disconnected, and the hip and torso rigidbodies each get an impulse
        /// of 170 forward and 60 up.
        /// </summary>
        IEnumerator BodyThrow()
        {
            if (isDrag < 0)
                yield break;
            isCrouch = false;
            anim.SetBool("Crouch", false);

            yield return null;
            anim.SetTrigger("Swing3");
            yield return null;
            yield return new WaitForSeconds(0.4f);

            // isDrag is checked again because the drag may have ended during the wait, and a
            // negative index into Main.chcc would throw.
            if (isDrag < 0)
                yield break;

            dragDisConnect(isDrag);
            Main.chcc[isDrag].playerHipmaster.GetComponent<Rigidbody>().AddForce(this.transform.forward * 170.0f + Vector3.up * 60.0f, ForceMode.Impulse);
            Main.chcc[isDrag].playerTorso.GetComponent<Rigidbody>().AddForce(this.transform.forward * 170.0f + Vector3.up * 60.0f, ForceMode.Impulse);
            isDrag = -1;
        }
        #endregion


        /// <summary>
        /// Rotates both eyebrows of character no2 by 3 degrees about their local z axis on every
        /// call, so repeated calls add up the tilt.
        /// </summary>
        public void setEyebrow(int no2, float val)
        {
            Main.chcc[no2].eyebrow_left.transform.Rotate(new Vector3(0, 0, 1) * 3.0f);
            Main.chcc[no2].eyebrow_right.transform.Rotate(new Vector3(0, 0, 1) * 3.0f);
        }

        // 制服変更
        public void setSchoolUniform()
        {
            // Chooses cosNo and applies it through main.setupHair. Types 1 to 3, 4 and 5 get fixed
            // costumes, and types 40, 41, 46 and 48 keep their current cosNo. Any other positive
            // type returns unchanged. Type 0 and negative types get a costume from sex, model and
            // the environment's uniform settings.
            if (main == null)
                return;
            if (type >= 1 && type <= 3) // 生徒、不審人物
            {
                cosNo = 2;
                main.setupHair(no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
                return;
            }
            if (type == 5 )
            {
                cosNo = 11;
                main.setupHair(no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
                return;
            }
            if (type == 4)
            {
                cosNo = 12;
                main.setupHair(no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
                return;
            }
            if (type == 46 || type == 48)
            {
                main.setupHair(no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
                return;
            }
            if (type == 40 || type == 41)
            {
                main.setupHair(no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
                return;
            }
            if (type > 0) // それ以外
                return;

            // costnumber stays 0 for any combination that no branch below covers, such as a model
            // other than 0 or 1, or an unlisted uniform value.
            int costnumber = 0;

            if (sex == 0 && model == 0) // 女子学生
            {                
                if (main.env1.uniform == 0) // 基本は冬制服(ブラ有り)
                {
                    costnumber = 1;
                    
                    // Later checks override earlier ones. With uniform 0, index 4 gets 10, index 6
                    // gets 13, index 21 gets 14 and index 7 keeps 1.
                    if (no % 4 == 0)
                        costnumber = 10;
                    if (no % 4 == 2)
                        costnumber = 13;

                    if (no % 20 == 1)
                        costnumber = 14;
                    if (no % 20 == 3)
                        costnumber = 16;
                    if (no % 20 == 5)
                        costnumber = 19;
                }
                else if (main.env1.uniform == 1) // クラブ以外冬制服(ブラ無し)
                    costnumber = 0;
                else if (main.env1.uniform == 2) // クラブ以外夏制服
                    costnumber = 30;
                else if (main.env1.uniform == 3) // クラブ以外体操服
                    costnumber = 31;
                else if (main.env1.uniform == 5) // クラブ以外夏制服(ブラ無し)
                    costnumber = 36;
                else if (main.env1.uniform == 6) // クラブ以外体操服(ブラ無し)
                    costnumber = 37;
                else if (main.env1.uniform == 7) // クラブ以外体操服(体操ズボン)
                    costnumber = 38;
                else if (main.env1.uniform == 8) // クラブ以外体操服(体操ズボン2)
                    costnumber = 42;
                else if (main.env1.uniform == 9) // クラブ以外体操服(体操ズボン短)
                    costnumber = 43;
                else if (main.env1.uniform == 10) // クラブ以外体操服(体操ズボン長)
                    costnumber = 44;
                else if (main.env1.uniform == 4) // ランダム
                {
                    // On average half the time, the girl gets the same index-based pick as uniform
                    // 0, and otherwise costume 0; the roll is repeated on every call.
                    if (UnityEngine.Random.Range(0, 10000) < 5000)
                    {
                        costnumber = 1;
                        if (no % 4 == 0)
                            costnumber = 10;
                        if (no % 4 == 2)
                            costnumber = 13;

                        if (no % 20 == 1)
                            costnumber = 14;
                        if (no % 20 == 3)
                            costnumber = 16;
                        if (no % 20 == 5)
                            costnumber = 19;
                    }

                    else
                        costnumber = 0;
                }
                // For uniform 2 to 7, a club number from 100 to 110 other than 103 replaces any
                // choice above with 45. This includes the random pick of uniform 4.
                if (main.env1.uniform >= 2 && main.env1.uniform <= 7 && clubNo >= 100 && clubNo <= 110 && clubNo != 103)
                {
                    costnumber = 45;
                }
            }
            else if (sex == 0 && model == 1) // 男子学生
            {
                if (main.env1.uniform == 0) // 基本は制服長
                {
                    costnumber = 1;
                }
                else if (main.env1.uniform == 1) // 制服短
                {
                    costnumber = 0;
                }
                else if (main.env1.uniform == 2) // クラブ以外制服短
                    costnumber = 30;
                else if (main.env1.uniform == 3) // クラブ以外体操服
                    costnumber = 31;
                else if (main.env1.uniform == 5) // クラブ以外制服長
                    costnumber = 33;
                else if (main.env1.uniform == 6) // クラブ以外体操服(体操ズボン)
                    costnumber = 34;
                else if (main.env1.uniform == 7) // クラブ以外体操服(体操ズボン2)
                    costnumber = 35;
                else if (main.env1.uniform == 8) // クラブ以外制服短(シャツ)
                    costnumber = 39;
                else if (main.env1.uniform == 9) // クラブ以外制服短(シャツ、ボタン無し)
                    costnumber = 40;
                else if (main.env1.uniform == 10) // クラブ以外制服短(シャツ、ボタン無し、ネクタイ)
                    costnumber = 41;

                else if (main.env1.uniform == 4) // ランダム
                {
                    if (UnityEngine.Random.Range(0, 10000) < 5000)
                    {
                        costnumber = 1;
                    }
                    else
                    {
                        costnumber = 0;
                    }
                }
                // The same club override for boys, giving costume 46.
                if (main.env1.uniform >= 2 && main.env1.uniform <= 7 && clubNo >= 100 && clubNo <= 110 && clubNo != 103)
                {
                    costnumber = 46;
                }
            }
            else if (sex == 1) // 女教師
            {
                // Teachers read uniform2 instead of uniform and have no club override.
                if (main.env1.uniform2 == 0) // 基本
                {
                    costnumber = 6;
                }
                else if (main.env1.uniform2 == 1) // 短
                {
                    costnumber = 0;
                }
                else if (main.env1.uniform2 == 2) // 体操服
                    costnumber = 7;
                else if (main.env1.uniform2 == 3) // 体操服(もう一つ)
                    costnumber = 7;
                else if (main.env1.uniform2 == 5) // ビジネススーツ
                    costnumber = 8;
                else if (main.env1.uniform2 == 6) // 水着(短)
                    costnumber = 9;
                else if (main.env1.uniform2 == 7) // 水着(長)
                    costnumber = 10;
                else if (main.env1.uniform2 == 4) // ランダム
                {
                    if (UnityEngine.Random.Range(0, 10000) < 5000)
                    {
                        costnumber = 6;
                    }
                    else
                    {
                        costnumber = 0;
                    }
                }
            }

            if (cosNo != costnumber)
                cosNo = costnumber;

            // setupHair runs even when cosNo is unchanged, so the look is reapplied on every call.
            main.setupHair(no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
        }

        /// <summary>
        /// Removes a dead character; the parameter no hides the field of the same name. If the
        /// player is dragging this body, the drag is released first. Types 50 and 54 are destroyed
        /// and their Main.ch and Main.chcc entries set to null, while any other dead character is
        /// only flagged isExit.
        /// </summary>
        void makeDeadbodyToExit(int no)
        {
            if (no < 0)
                return;
            if (!Main.chcc[no].isDead) // not death
                return;

            if (Main.chcc[playerNo].isDrag == no)
            {
                Main.chcc[playerNo].dragDisConnect(no);
                Main.chcc[playerNo].isDrag = -1;
            }

            if (Main.chcc[no].type == 50 || Main.chcc[no].type == 54) // destroy object
            {
                // Coroutines are stopped before Destroy, which takes effect only at the end of the
                // frame.
                Main.chcc[no].StopAllCoroutines();

                Destroy(Main.ch[no].gameObject);
                Main.ch[no] = null;
                Main.chcc[no] = null;
                return;
            }

            Main.chcc[no].isExit = true;
        }


        // if listening, this commnad is ignored
        public void newGoal0(int state0, GameObject goal0)
        {
            // Assigns a new state and goal object and restarts the AI. It refuses while the player
            // holds this frozen character via isDakko, while the character sleeps, is dead or
            // exiting, or is a manually controlled player, and in states 1, 3 and 4. goalNo is
            // reset to -1 when a goal object is given.
            if (freeze && Main.chcc[playerNo].isDakko == no)
                return;

            if (sleep)
                return;

            if (isDead || isExit)
                return;
            if (playerNo == no && !Main.Auto)
                return;

            if (state == 1) return;
            if (state == 4) return; // igyo

            if (state == 3) return; // hanashiteiru
            state = state0;
            goal = goal0;
            goalNo = -1;
            newGoal();
        }

        public void newGoal()
        {
            if (isDead || isExit)
                return;
            if (playerNo == no && !Main.Auto)
                return;

            // An active conversation is stopped before the behaviour restarts.
            if (isCommunicate) // conversation
                stopTalkingEachOther();

            // This ends every coroutine on this component, including any lift ride, attack or
            // throw above. Flags they set, such as freeze, stay as they were, and eventSystem then
            // starts fresh.
            StopAllCoroutines(); // Don't put in order
            StartCoroutine(eventSystem());
        }


        /// <summary>
        /// Caches transform.forward and, when the animator exists and is enabled, its layer-0
        /// transition and state info. While the animator is disabled, the previous values remain.
        /// </summary>
        void CacheUpdate()
        {
            transformForward = transform.forward;
            if (anim != null && anim.enabled)
            {
                _transitionInfo = anim.GetAnimatorTransitionInfo(0);
            }

            if (anim != null && anim.enabled)
                _stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        }

        // State save 
        public void pushTalk()
        {
            // Saves the current state at stackPoint and moves up, stopping one past the last slot.
            // With length 4, pushes from points 0 to 3 fill slots 0 to 3, and every later push
            // writes slot 3 again, so the next pop restores the newest state.
            if (no == playerNo && !Main.Auto)
                return;

            stateStack[Mathf.Min(stackPoint, stateStack.Length - 1)].state = state;
            stackPoint++;
            if (stackPoint > stateStack.Length)
                stackPoint = stateStack.Length;
        }
        public void popTalk()
        {
            if (no == playerNo && !Main.Auto)
                return;

            // Moves the pointer down and restores state from that slot. On an empty stack the
            // pointer stays at 0 and slot 0 is read again.
            stackPoint--;
            if (stackPoint < 0)
                stackPoint = 0;
            state = stateStack[stackPoint].state;
        }


        /// <summary>
        /// Draws the remaining navigation path. It returns unless LR, path and its corners exist
        /// and index lies from 1 to the last corner. Corners below index are drawn at the
        /// character's position so the line starts there, and every point is raised by half the
        /// head's world y; a head at y 1.6 lifts each point by 0.8.
        /// </summary>
        void LineRender()
        {
            if (LR == null)
                return;

            if (path == null)
                return;
            if (path.corners == null)
                return;
            if (index < 1)
                return;
            if (index >= path.corners.Length)
                return;

            LR.SetVertexCount(path.corners.Length);
            for (int ix = 0; ix < path.corners.Length; ix++)
            {
                Vector3 v3 = path.corners[ix];
                if (ix < index)
                    v3 = transform.position; // not render

                LR.SetPosition(ix, v3 + 0.5f * playerHead.transform.position.y * Vector3.up); // head height
            }
        }

        /// <summary>
        /// Uses the same LR for a two-point line, replacing any path drawn there; the next
        /// LineRender call redraws the path over it.
        /// </summary>
        void gunLine(Vector3 pos1, Vector3 pos2)
        {
            LR.SetVertexCount(2);
            LR.SetPosition(0, pos1);
            LR.SetPosition(1, pos2);
        }


    }
}
