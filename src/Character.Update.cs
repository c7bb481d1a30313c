/*
 * Runs one character's whole per-frame behaviour from a single Update. The method works through a
 * chain of early exits: loading, the student cap, top menu, pause, player death, exit, and dead,
 * frozen or sleeping bodies. After those, timers count down and the needs hunger, power, urine,
 * o2, mp and emotion drift and are clamped. Characters whose type routes elsewhere are handed to
 * Mob, Zombie or Player. Everyone else reacts to what they can see, mostly on timerFast and
 * timerFast2 ticks, and changes state through newGoal. Last, the character walks along the NavMesh
 * path corners. All characters share state through Main.ch, Main.chcc and the main instance, and
 * character 2 receives the "seen by" messages.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Called by Unity once per frame. The order of the gates matters: later code reads main,
        /// anim, rb and other characters' Character entries, and assumes the earlier returns have
        /// already filtered out unloaded, culled, exited and dead characters.
        /// </summary>
        private void Update()
        {
            // Nothing on main can be relied on until loading finishes, so the character does
            // nothing at all until then.
            if (main == null || !main.loadComplete)
            {
                return;
            }
            // Students (type 0) numbered above env1.studentMax are kept out of play; a studentMax
            // of -1 turns the cap off. For example, with studentMax 10, character 12 is stripped
            // and hidden on every frame, while character 8 carries on. The block ends in a return,
            // so such a character never reaches any behaviour code.
            if (type == 0 && (main.env1.studentMax != -1 && no > main.env1.studentMax))
            {
                setupNPC2(no, true);
                // Dropping the item and resetting isItemHave to -1 together keeps the index and
                // the object reference in agreement, so later code sees empty hands.
                if (holdItem != null)
                {
                    ItemDrop(holdItem);
                    isItemHave = -1;
                    holdItem = null;
                }
                if (holdItem2 != null)
                {
                    ItemDrop(holdItem2);
                    isItemHave2 = -1;
                    holdItem2 = null;
                }
                if (myBag)
                {
                    UnityEngine.Object.Destroy(myBag);
                }
                // restoreRagDoll is only needed when the rigidbody is currently simulated, meaning
                // the body is ragdolled rather than animated.
                if (!rb.isKinematic)
                {
                    restoreRagDoll(no, true, true);
                }
                // Each component is tested for existence and for its enabled state, so repeating
                // this block every frame costs little once everything is already off.
                if (anim && anim.enabled)
                {
                    anim.enabled = false;
                }
                if (agent && agent.enabled)
                {
                    agent.enabled = false;
                }
                if (skinRender && skinRender.enabled)
                {
                    skinRender.enabled = false;
                }
                if (myHair && myHair.enabled)
                {
                    myHair.enabled = false;
                }
                if (myHair2 && myHair2.enabled)
                {
                    myHair2.enabled = false;
                }
                if (myHair3 && myHair3.enabled)
                {
                    myHair3.enabled = false;
                }
                if (myMegane && myMegane.enabled)
                {
                    myMegane.enabled = false;
                }
                // Baloon is a GameObject, so it is deactivated rather than disabled; every other
                // visible part here is a renderer or a component.
                if (Baloon && Baloon.active)
                {
                    Baloon.SetActive(false);
                }
                if (armBand && armBand.enabled)
                {
                    armBand.enabled = false;
                }
                if (kasa != null)
                {
                    Destroy(kasa);
                }
                return;
            }
            // A character whose isNoRagDoll is false keeps its NavMesh agent off, so the agent
            // cannot move a body that physics is driving.
            if (!isNoRagDoll && agent != null && agent.enabled)
            {
                agent.enabled = false;
            }
            // setupNPC gets true while the character is active and false while frozen, asleep or
            // dead. Both calls apply only when playerHipmaster is null.
            if (playerHipmaster == null && !freeze && !sleep && !isDead)
            {
                setupNPC(no, true);
            }
            if (playerHipmaster == null && (freeze || sleep || isDead))
            {
                setupNPC(no, false);
            }
            // A character under magicFlag has had its setup above, but none of the per-frame
            // behaviour below runs.
            if (magicFlag)
            {
                return;
            }
            if (!isDead && !sleep && !isExit)
            {
                // The Animator is fetched lazily while the character is alive and at LOD below 3.
                // Characters 45, 47 and 2 fall back to an Animator on their own GameObject when
                // mecanim gave none.
                if (useLOD < 3)
                {
                    if (anim == null && mecanim != null)
                    {
                        anim = mecanim.GetComponent<Animator>();
                    }
                    if (no == 45 && anim == null)
                    {
                        anim = GetComponent<Animator>();
                    }
                    if (no == 47 && anim == null)
                    {
                        anim = GetComponent<Animator>();
                    }
                    if (no == 2 && anim == null)
                    {
                        anim = GetComponent<Animator>();
                    }
                }
            }
            // Only for the player: jumping, dying, sleeping or going ragdoll throws them off
            // either swing or off krutil. Each swing is reset to its rest rotation, and the player
            // is unparented so it no longer follows the swing's transform.
            if (no == playerNo)
            {
                setupNPC2(no, true);
                if (main.onSwing)
                {
                    if (isJump || isDead || isSleep || !isNoRagDoll)
                    {
                        main.onSwing = false;
                        base.transform.parent = null;
                        main.swing_axis = 0f;
                        main.swing.transform.localRotation = Quaternion.EulerAngles(0f, 0f, 0f);
                        // Once detached from the parent, the scale is set back to a uniform
                        // height, matching the size the character has everywhere else.
                        base.transform.localScale = new Vector3(height, height, height) * 1f;
                    }
                }
                if (main.onSwing2)
                {
                    if (isJump || isDead || isSleep || !isNoRagDoll)
                    {
                        main.onSwing2 = false;
                        base.transform.parent = null;
                        main.swing_axis2 = 0f;
                        main.swing2.transform.localRotation = Quaternion.EulerAngles(0f, 0f, 0f);
                        base.transform.localScale = new Vector3(height, height, height) * 1f;
                    }
                }
                // The krutil dismount is tested separately from the swings, so a player on both a
                // swing and krutil is detached from each one in the same frame.
                if (isJump || isDead || isSleep || !isNoRagDoll)
                {
                    if (main.inKrutil)
                    {
                        base.transform.parent = null;
                        main.inKrutil = false;
                        // getoffNearHuman receives the krutil object, after inKrutil has already
                        // been cleared.
                        getoffNearHuman(main.krutil);
                    }
                }
            }
            // While the top menu is showing, the player only refreshes its speech balloon and
            // characters of type 50 and above stand still. Other characters continue through the
            // rest of Update.
            if (Main.isTopMenu)
            {
                if (no == playerNo)
                {
                    BaloonUpdate();
                    return;
                }
                else if (type >= 50)
                {
                    return;
                }
            }
            if (!main.loadComplete3)
            {
                return;
            }
            // On pause the animator's speed is set to zero before returning, so walk cycles stop
            // instead of playing in place.
            if (Main.pause)
            {
                if (anim)
                {
                    anim.SetFloat("speed", 0f);
                }
                return;
            }
            if (Main.pause)
            {
                return;
            }
            if (!main.loadComplete)
            {
                return;
            }
            // A dead player keeps its balloon updated and calls GameOver2 on every frame until
            // something outside this method changes state.
            if (no == playerNo && isDead)
            {
                BaloonUpdate();
                GameOver2();
                return;
            }
            // An exited character gets the same teardown as a character over the student cap:
            // items dropped, bag destroyed, ragdoll restored, every renderer and the balloon
            // hidden, and the umbrella (kasa) destroyed. It returns before any timer or need is
            // touched. One who went home (alive) keeps the bag left at home for the morning.
            if (isExit)
            {
                setupNPC2(no, true);
                if (holdItem != null)
                {
                    ItemDrop(holdItem);
                    isItemHave = -1;
                    holdItem = null;
                }
                if (holdItem2 != null)
                {
                    ItemDrop(holdItem2);
                    isItemHave2 = -1;
                    holdItem2 = null;
                }
                if (myBag && isDead)
                {
                    UnityEngine.Object.Destroy(myBag);
                }
                if (!rb.isKinematic)
                {
                    restoreRagDoll(no, true, true);
                }
                if (anim && anim.enabled)
                {
                    anim.enabled = false;
                }
                if (agent && agent.enabled)
                {
                    agent.enabled = false;
                }
                if (skinRender && skinRender.enabled)
                {
                    skinRender.enabled = false;
                }
                if (myHair && myHair.enabled)
                {
                    myHair.enabled = false;
                }
                if (myHair2 && myHair2.enabled)
                {
                    myHair2.enabled = false;
                }
                if (myHair3 && myHair3.enabled)
                {
                    myHair3.enabled = false;
                }
                if (myMegane && myMegane.enabled)
                {
                    myMegane.enabled = false;
                }
                if (Baloon && Baloon.active)
                {
                    Baloon.SetActive(false);
                }
                if (armBand && armBand.enabled)
                {
                    armBand.enabled = false;
                }
                if (kasa != null)
                {
                    Destroy(kasa);
                }
                return;
            }
            // Hair and glasses setup is retried every frame until at least one hair reference
            // exists. This applies only to sex 0 characters of type below 45 at LOD below 3.
            if (myHair == null && myHair2 == null && sex == 0 && type < 45 && useLOD < 3)
            {
                myHairMeganeSetup();
            }
            // These countdown timers only decrease while non-negative, so they stop just below
            // zero. The code that uses them tests for a value at or below zero and then reloads a
            // positive interval.
            if (timerFast >= 0f)
            {
                timerFast -= Time.deltaTime;
            }
            if (timerFast2 >= 0f)
            {
                timerFast2 -= Time.deltaTime;
            }
            if (timer3 >= 0f)
            {
                timer3 -= Time.deltaTime;
            }
            if (pointTimer >= 0f)
            {
                pointTimer -= Time.deltaTime;
            }
            // Dead characters leave here. The block clears the speech text, releases the targeted
            // teacher once that teacher is also dead, and breaks the lover link on both sides so
            // the partner no longer points at a corpse.
            if (isDead)
            {
                showTalkText(string.Empty);
                if (targetedTeacher != -1 && Main.chcc[targetedTeacher].isDead)
                {
                    targetedTeacher = -1;
                }
                // The partner's link is only cleared when it still points back at this character,
                // so a partner who has moved on to someone else keeps that new link.
                if (lover >= 0)
                {
                    if (Main.chcc[lover].lover == no)
                    {
                        Main.chcc[lover].lover = -1;
                    }
                    lover = -1;
                }
                // Corpses of type 50 or 54 are removed entirely once ztimer runs out. Until then,
                // ztimer counts down in seconds on each frame.
                if (type == 50 || type == 54)
                {
                    if (ztimer >= 0f)
                    {
                        ztimer -= Time.deltaTime;
                    }
                    else
                    {
                        // If the player is dragging this body, the drag is disconnected and the
                        // player's isDrag is reset before the object is destroyed, so the player
                        // never holds a destroyed reference.
                        if (Main.chcc[playerNo].isDrag == no)
                        {
                            Main.chcc[playerNo].dragDisConnect(isDrag);
                            Main.chcc[playerNo].isDrag = -1;
                        }
                        StopAllCoroutines();
                        UnityEngine.Object.Destroy(base.gameObject);
                        // The slots are set to null rather than removed, so indices stay stable.
                        // Every loop over Main.ch must therefore skip null entries, as the loops
                        // further down do.
                        Main.ch[no] = null;
                        Main.chcc[no] = null;
                        return;
                    }
                }
                if (anim && anim.enabled)
                {
                    anim.enabled = false;
                }
                if (agent && agent.enabled)
                {
                    agent.enabled = false;
                }
                if (kasa != null)
                {
                    Destroy(kasa);
                }
                // Dead bodies that are not being rendered and are more than 20 units from the
                // camera have all their visible parts hidden. Otherwise the parts are switched
                // back on, so a body reappears as the camera comes near.
                distCamera = Vector3.Distance(cameraTransform.position, base.transform.position);
                if (!isRendere && distCamera > 20f)
                {
                    if (skinRender && skinRender.enabled)
                    {
                        skinRender.enabled = false;
                    }
                    if (myHair && myHair.enabled)
                    {
                        myHair.enabled = false;
                    }
                    if (myHair2 && myHair2.enabled)
                    {
                        myHair2.enabled = false;
                    }
                    if (myHair3 && myHair3.enabled)
                    {
                        myHair3.enabled = false;
                    }
                    if (myMegane && myMegane.enabled)
                    {
                        myMegane.enabled = false;
                    }
                    if (Baloon && Baloon.active)
                    {
                        Baloon.SetActive(false);
                    }
                    if (armBand && armBand.enabled)
                    {
                        armBand.enabled = false;
                    }
                    return;
                }
                if (skinRender && !skinRender.enabled)
                {
                    skinRender.enabled = true;
                }
                if (myHair && !myHair.enabled)
                {
                    myHair.enabled = true;
                }
                if (myHair2 && !myHair2.enabled)
                {
                    myHair2.enabled = true;
                }
                if (myHair3 && !myHair3.enabled)
                {
                    myHair3.enabled = true;
                }
                if (myMegane && !myMegane.enabled)
                {
                    myMegane.enabled = true;
                }
                if (Baloon && !Baloon.active)
                {
                    Baloon.SetActive(true);
                }
                // The arm band is only restored when isArmBand is set, so a character who never
                // wore one stays without it.
                if (isArmBand && armBand && !armBand.enabled)
                {
                    armBand.enabled = true;
                }
                return;
            }
            // Once ballonTalkTimer goes negative, the balloon text is cleared on every frame until
            // showTalkText or other code sets a new time.
            if (ballonTalkTimer >= 0f)
            {
                ballonTalkTimer -= Time.deltaTime;
            }
            else
            {
                showTalkText(string.Empty);
            }
            // When talkTimer runs out, stopTalkingEachOther is called on every frame until the
            // timer is reloaded elsewhere. When a talk between two runs out, each is stopped as a
            // partner (stopTalking(no2)), which starts its state again, as the talk stopped what
            // ran before it.
            if (talkTimer >= 0f)
            {
                talkTimer -= Time.deltaTime;
            }
            else
            {
                if (isCommunicate && talkingNo >= 0 && Main.chcc[talkingNo].isCommunicate)
                {
                    int partner = talkingNo;
                    Main.chcc[partner].stopTalking(no);
                    stopTalking(partner);
                }
                stopTalkingEachOther();
            }
            // While env1.greenTimer is positive, kissTimer runs down twice as fast. For example, a
            // kissTimer of 1 s ends after 0.5 s.
            if (main.env1.greenTimer > 0f)
            {
                if (kissTimer >= 0f)
                {
                    kissTimer -= Time.deltaTime * 2f;
                }
            }
            else if (kissTimer >= 0f)
            {
                kissTimer -= Time.deltaTime;
            }
            // Only the player shows gameMessage. When mesTimer drops below zero the message is
            // cleared, and it stays cleared on every frame after that.
            if (no == playerNo && gameMessage != null)
            {
                if (mesTimer >= 0f)
                {
                    mesTimer -= Time.deltaTime;
                }
                if (mesTimer < 0f)
                {
                    showMessage(string.Empty);
                }
            }
            // CacheUpdate runs before distCamera is refreshed. Every distance-based throttle below
            // uses this value for the current frame.
            CacheUpdate();
            distCamera = Vector3.Distance(cameraTransform.position, base.transform.position);
            // The block for autonomous characters covers non-players and the player under
            // Main.Auto. The agent is switched off first and can only be switched on again at the
            // end of a timer5 tick, so between ticks the agent stays off.
            if ((no != playerNo || Main.Auto) && !freeze && !sleep && !isDead)
            {
                if (agent && agent.enabled)
                {
                    agent.enabled = false;
                }
                if (timer5 >= 0f)
                {
                    timer5 -= Time.deltaTime;
                }
                else
                {
                    // The Sanity animator flag is dropped when nothing holds it up: for a
                    // non-player student, no tempItem; for the player, no holdItem.
                    if (no != playerNo && type == 0 && tempItem == null && anim != null && anim.GetBool("Sanity"))
                    {
                        anim.SetBool("Sanity", false);
                    }
                    if (no == playerNo && holdItem == null && anim != null && anim.GetBool("Sanity"))
                    {
                        anim.SetBool("Sanity", false);
                    }
                    // A relationship ends when this character's reputation toward the lover falls
                    // to zero or below, with the back-link cleared the same way as on death.
                    if (lover >= 0 && reputation[lover] <= 0f)
                    {
                        if (Main.chcc[lover].lover == no)
                        {
                            Main.chcc[lover].lover = -1;
                        }
                        lover = -1;
                    }
                    // In the datetime range 25200 to below 28800, students in state 0 or 7 who are
                    // out of uniform are switched into it. The two sex branches have identical
                    // conditions. Character 2 is excluded.
                    if (no != 2 && (state == 7 || state == 0))
                    {
                        if (sex == 0 && type == 0 && main.datetime >= 25200f && main.datetime < 28800f && !isUniform(no))
                        {
                            setSchoolUniform();
                        }
                        if (sex == 1 && type == 0 && main.datetime >= 25200f && main.datetime < 28800f && !isUniform(no))
                        {
                            setSchoolUniform();
                        }
                    }
                    // stateCheckUpdate runs before the club check, so the club check sees any
                    // state it has just set.
                    stateCheckUpdate();
                    // In the datetime range 52200 to below 64800, idle students (state 0) in a
                    // club are sent to that club's activity state. Some clubs also require a
                    // specific cosNo, and the required value differs by sex. For example, a sex 0
                    // student with clubNo 2 and cosNo 3 goes to state 10, while a sex 1 student in
                    // clubNo 2 needs cosNo 1. Clubs 3, 6, 7 and 8 have no costume requirement.
                    if (type == 0 && main.datetime >= 52200f && main.datetime < 64800f && clubNo > 0 && state == 0)
                    {
                        // The ifs are not chained with else, but each one tests a different
                        // clubNo, so at most one of them matches.
                        if (sex == 0)
                        {
                            if (clubNo == 1 && cosNo == 5)
                            {
                                state = 9;
                                newGoal();
                            }
                            if (clubNo == 2 && cosNo == 3)
                            {
                                state = 10;
                                newGoal();
                            }
                            if (clubNo == 3)
                            {
                                state = 23;
                                newGoal();
                            }
                            if (clubNo == 4 && cosNo == 11)
                            {
                                state = 25;
                                newGoal();
                            }
                            if (clubNo == 5 && cosNo == 5)
                            {
                                state = 29;
                                newGoal();
                            }
                            if (clubNo == 6)
                            {
                                state = 46;
                                newGoal();
                            }
                            if (clubNo == 7)
                            {
                                state = 43;
                                newGoal();
                            }
                            if (clubNo == 8)
                            {
                                state = 45;
                                newGoal();
                            }
                            if (clubNo == 9 && cosNo == 5)
                            {
                                state = 44;
                                newGoal();
                            }
                        }
                        else
                        {
                            if (clubNo == 1 && cosNo == 2)
                            {
                                state = 9;
                                newGoal();
                            }
                            if (clubNo == 2 && cosNo == 1)
                            {
                                state = 10;
                                newGoal();
                            }
                            if (clubNo == 3)
                            {
                                state = 23;
                                newGoal();
                            }
                            if (clubNo == 4 && cosNo == 2)
                            {
                                state = 25;
                                newGoal();
                            }
                            if (clubNo == 5 && cosNo == 2)
                            {
                                state = 29;
                                newGoal();
                            }
                            if (clubNo == 6)
                            {
                                state = 46;
                                newGoal();
                            }
                            if (clubNo == 7)
                            {
                                state = 43;
                                newGoal();
                            }
                            if (clubNo == 8)
                            {
                                state = 45;
                                newGoal();
                            }
                            if (clubNo == 9 && cosNo == 2)
                            {
                                state = 44;
                                newGoal();
                            }
                        }
                    }
                    // For type 5 and below, outside the datetime range 21600 to below 64800, an
                    // idle character whose shoes is 1 is sent to state 8. The return skips
                    // reloading timer5, so the block runs again on the next frame, and by then the
                    // state is no longer 0.
                    if (type <= 5 && (main.datetime >= 64800f || main.datetime < 21600f) && state == 0 && shoes == 1)
                    {
                        state = 8;
                        newGoal();
                        return;
                    }
                    // The interval between AI ticks grows with camera distance. For example, a
                    // character 8 units away thinks every 0.5 s, and one 25 units away every 5 s.
                    if (distCamera < 4f)
                    {
                        timer5 = 0.1f;
                    }
                    else if (distCamera < 6f)
                    {
                        timer5 = 0.2f;
                    }
                    else if (distCamera < 10f)
                    {
                        timer5 = 0.5f;
                    }
                    else if (distCamera < 15f)
                    {
                        timer5 = 1.3f;
                    }
                    else if (distCamera < 20f)
                    {
                        timer5 = 2f;
                    }
                    else
                    {
                        timer5 = 5f;
                    }
                    // The agent is only re-enabled for a grounded, standing, animated character
                    // whose rigidbody is kinematic, which is not on a slope (isSakamichi), not
                    // sitting and not already at its goal. The general case also requires the
                    // character to be rendered. Types 45 and 47 get the agent back even when
                    // off-screen.
                    if (!isNoNavMesh && isNoRagDoll && !isJump && !isJump2 && !isSitdown && useLOD < 3)
                    {
                        if (!isSakamichi && (agent && isRendere) && !agent.enabled && rb.isKinematic && !isAnime("SitDown") && !isGoal)
                        {
                            agent.enabled = true;
                            agent.updatePosition = true;
                            agent.updateRotation = true;
                        }
                        if (type == 45 && !isSakamichi && (agent && !agent.enabled) && rb.isKinematic && !isAnime("SitDown") && !isGoal)
                        {
                            agent.enabled = true;
                            agent.updatePosition = true;
                            agent.updateRotation = true;
                        }
                        if (type == 47 && !isSakamichi && (agent && !agent.enabled) && rb.isKinematic && !isAnime("SitDown") && !isGoal)
                        {
                            agent.enabled = true;
                            agent.updatePosition = true;
                            agent.updateRotation = true;
                        }
                    }
                }
            }
            // timer paces the path re-checks in the movement code near the end.
            if (timer >= 0f)
            {
                timer -= Time.deltaTime;
            }
            // When timer2 runs out, lastCommunicateNo is forgotten, so the last conversation
            // partner can be chosen again. A positive env1.greenTimer halves that wait.
            if (main.env1.greenTimer > 0f)
            {
                if (timer2 >= 0f)
                {
                    timer2 -= Time.deltaTime * 2f;
                }
                if (timer2 <= 0f)
                {
                    lastCommunicateNo = -1;
                }
            }
            else
            {
                if (timer2 >= 0f)
                {
                    timer2 -= Time.deltaTime;
                }
                if (timer2 <= 0f)
                {
                    lastCommunicateNo = -1;
                }
            }
            // nowMurder and nowSwing stay raised until timer4 expires. Other characters read these
            // flags from the player's Character to decide whether they witnessed something.
            if (timer4 >= 0f)
            {
                timer4 -= Time.deltaTime;
            }
            else
            {
                if (nowMurder)
                {
                    nowMurder = false;
                }
                if (nowSwing)
                {
                    nowSwing = false;
                }
            }
            // timer6 times the cooking. On the frame it crosses zero, the sound and main.gas stop
            // and main.cookingFood goes into the right hand. An item already in the right hand
            // moves to the torso slot if that slot is free; otherwise the right-hand item is
            // dropped.
            if (timer6 > 0f)
            {
                timer6 -= Time.deltaTime;
                if (timer6 <= 0f)
                {
                    stopSound();
                    main.gas.Stop();
                    if (holdItem == null)
                    {
                        holdItem = main.cookingFood;
                        itemEquipRightHand(holdItem);
                    }
                    else if (holdItem2 == null)
                    {
                        holdItem2 = holdItem;
                        itemEquipTorso(holdItem2);
                        holdItem = main.cookingFood;
                        itemEquipRightHand(holdItem);
                    }
                    else
                    {
                        ItemDrop(holdItem);
                        holdItem = null;
                        holdItem = main.cookingFood;
                        itemEquipRightHand(holdItem);
                    }
                    // Clearing main.cookingFood after the handover means only one character can
                    // receive a given dish.
                    main.cookingFood = null;
                }
            }
            // Outside states 13 and 24: urine rises 0.02/s, power recovers 0.1/s and hunger rises
            // 0.006/s, so one minute adds 1.2 urine. In states 13 and 24 urine stops rising and
            // hunger rises a little faster, at 0.008/s. Types 50 and above gain no urine or power.
            if (state != 13 && state != 24)
            {
                if (type < 50)
                {
                    urine += Time.deltaTime * 0.02f;
                }
                if (type < 50)
                {
                    power += Time.deltaTime * 0.1f;
                }
                hungry += Time.deltaTime * 0.006f;
            }
            else
            {
                if (type < 50)
                {
                    power += Time.deltaTime * 0.1f;
                }
                hungry += Time.deltaTime * 0.008f;
            }
            // Types 2, 47 and 41 have hunger held at zero, so they never reach the eating
            // branches.
            if (type == 2)
            {
                hungry = 0f;
            }
            if (type == 47)
            {
                hungry = 0f;
            }
            if (type == 41)
            {
                hungry = 0f;
            }
            // o2 refills at 10 per second every frame, before any underwater loss is applied.
            if (!isDead)
            {
                o2 += 10f * Time.deltaTime;
            }
            // The character is treated as submerged in two cases. The first is being in water
            // while crouching, or while the player drags or carries it (isDrag2, isDakko). The
            // second is being past z of -210 and low enough: y at or below -0.7 when dragged, -1
            // when crouching, or -1.972 in any case.
            if ((inWater && (isCrouch || Main.chcc[playerNo].isDrag2 == no || Main.chcc[playerNo].isDakko == no)) || (base.transform.position.z < -210f && (base.transform.position.y <= -0.7f && Main.chcc[playerNo].isDrag2 == no) || (base.transform.position.z < -210f && base.transform.position.y <= -1.972f || base.transform.position.z < -210f && isCrouch && base.transform.position.y <= -1f)))
            {
                // The speech escalates as o2 falls: below 40 the balloon is cleared, below 30 the
                // character says it cannot breathe, and below 10 it calls for help. Main.English
                // selects the English text; otherwise the non-English text is shown.
                if (Main.English)
                {
                    if (o2 < 10f)
                    {
                        showTalkText("(Help Me!)");
                    }
                    else if (o2 < 30f)
                    {
                        showTalkText("(I can’ｔ\nbreathe)");
                    }
                    else if (o2 < 40f)
                    {
                        showTalkText(string.Empty);
                    }
                }
                else if (o2 < 10f)
                {
                    showTalkText("(助けて)");
                }
                else if (o2 < 30f)
                {
                    showTalkText("(息ができない)");
                }
                else if (o2 < 40f)
                {
                    showTalkText(string.Empty);
                }
                // Subtracting 15/s against the 10/s refill gives a net loss of 5 per second, so a
                // full o2 of 100 lasts 20 seconds under water.
                o2 -= Time.deltaTime * 15f;
            }
            // o2 is clamped to the range 0 to 100 after both the refill and the loss.
            if (o2 >= 100f)
            {
                o2 = 100f;
            }
            // o2 at zero kills the character through noBloodkill. For the player this sets
            // Main.isGameOver and calls GameOver0; any other victim adds to humanKillerCount
            // unless the game is in zombie mode.
            if (o2 <= 0f)
            {
                o2 = 0f;
                noBloodkill(base.transform.forward, 10f, 0f);
                if (no == playerNo)
                {
                    Main.isGameOver = true;
                    GameOver0();
                }
                else if (!main.isZombie)
                {
                    Main.humanKillerCount++;
                }
            }
            // mp regenerates at 0.3 × magicLevel per second. For example, magicLevel 2 gives
            // 0.6/s, so an empty bar refills in about 167 s.
            if (type < 50)
            {
                mp += Time.deltaTime * 0.3f * magicLevel;
            }
            // Clamps: mp, power and hungry are capped at 100; power and hungry are floored at 0;
            // urine is only capped; emotion is kept between -100 and 100.
            if (mp >= 100f)
            {
                mp = 100f;
            }
            if (power >= 100f)
            {
                power = 100f;
            }
            if (power < 0f)
            {
                power = 0f;
            }
            if (hungry >= 100f)
            {
                hungry = 100f;
            }
            if (hungry < 0f)
            {
                hungry = 0f;
            }
            if (urine >= 100f)
            {
                urine = 100f;
            }
            if (emotion > 100f)
            {
                emotion = 100f;
            }
            if (emotion < -100f)
            {
                emotion = -100f;
            }
            // sleepTimer counts down only while asleep. When it reaches zero, a character that is
            // neither dead nor exited gets its ragdoll restored, is set up as an active NPC, wakes
            // with a line and skips the rest of this frame.
            if (sleep && sleepTimer > 0f)
            {
                sleepTimer -= Time.deltaTime;
            }
            if (sleep && sleepTimer <= 0f && !isDead && !isExit)
            {
                restoreRagDoll(no, true, true);
                setupNPC(no, true);
                sleep = false;
                if (Main.English)
                {
                    showTalkText("I slept well.");
                }
                else
                {
                    showTalkText("よく寝た");
                }
                return;
            }
            // Frozen or sleeping characters take this branch and always return at its end, so no
            // behaviour or movement below runs for them.
            if (freeze || sleep)
            {
                // While character 2 carries this body (isDakko), it picks someone to look at.
                // Candidates exclude character 2, itself, empty slots and exited characters.
                if ((no == Main.chcc[2].isDakko) && (no != playerNo))
                {
                    float nearestDistance = 999f;
                    int lookNo = -1;
                    for (int k = 0; k < Main.ch.Count; k++)
                    {
                        if (k == 2 || k == no || Main.ch[k] == null)
                        {
                            continue;
                        }
                        Character other = Main.chcc[k];
                        if (other.isExit)
                        {
                            continue;
                        }
                        // Characters behind are filtered out: a dot below -0.2 beyond 3 units, or
                        // below -0.4 between 0.2 and 3 units. Characters very close always pass.
                        float distance = getDistance(k);
                        float dot = getDot(k);
                        if (distance > 3f && dot < -0.2f)
                        {
                            continue;
                        }
                        if (distance > 0.2f && distance < 3f && dot < -0.4f)
                        {
                            continue;
                        }
                        // A candidate within 1.5 units becomes targetNo. Otherwise the candidate
                        // only becomes lookNo if a linecast on layer mask 1 between the two heads
                        // is clear. Both branches share nearestDistance, so a closer candidate of
                        // either kind displaces a farther one.
                        if (distance < nearestDistance && distance < 1.5f)
                        {
                            nearestDistance = distance;
                            targetNo = k;
                        }
                        else if (distance < nearestDistance && playerHead && !Physics.Linecast(playerHead.transform.position, other.playerHead.transform.position, out hit, 1))
                        {
                            nearestDistance = distance;
                            lookNo = k;
                        }
                    }
                    // The look weight and look count only reset when the look target actually
                    // changes, so an unchanged target keeps blending smoothly.
                    if (lookNo != -1 && lookTarget != lookNo)
                    {
                        lookTarget = lookNo;
                        lookWeight = 0f;
                        lookCount = 0;
                    }
                }
                // informationUpdate runs at most every 0.6 s, and only for a rendered character
                // within 10 units. Characters of type 50 are excluded.
                if (type != 50 && timerFast <= 0f && distCamera < 10f && isRendere)
                {
                    timerFast = 0.6f;
                    informationUpdate();
                }
                // ax and ay are zeroed, and the animator is told the speed is zero, so a frozen or
                // sleeping body does not drift or play a walk cycle.
                ay = (ax = 0f);
                if (anim && anim.enabled)
                {
                    anim.SetFloat("speed", 0f);
                }
                if (sleep)
                {
                    showTalkText("ZZzzz");
                }
                // Landing detection for a physics-driven body. Its vertical velocity must lie
                // between 0 and 0.05, ground must be hit within 0.6 by a ray cast down from 0.5
                // above its position on layer mask 1, and it must not be dragged by the player.
                // The fall height is dropPositionY minus the current y.
                if (!magicFlag && rb && !rb.isKinematic && Main.chcc[playerNo].isDrag2 != no && !isDead && rb.velocity.y >= 0f && rb.velocity.y <= 0.05f && Physics.Raycast(base.transform.position + Vector3.up * 0.5f, Vector3.down, out hit, 0.6f, 1))
                {
                    Debug.Log("rb.ve=" + rb.velocity);
                    float fallHeight = dropPositionY - base.transform.position.y;
                    // dropPositionY is reset right after it is read, so the same fall is not
                    // measured twice.
                    dropPositionY = 0f;
                    Debug.Log("dropy=" + dropPositionY + " groundy=" + base.transform.position.y + " 落下距離=" + fallHeight);
                    // Falls of 2 units or more deal (int)height × 4 damage, but only when
                    // main.caniOS() is true. For example, a 3.7 unit fall casts to 3 and deals 12.
                    if (fallHeight >= 2f && main.caniOS())
                    {
                        getDamage2(no, "Spine", base.transform.position, Vector3.up, 13f, (int)fallHeight * 4);
                    }
                    // A survivor who is not asleep is stood back up: freeze is cleared, timer5 is
                    // forced to expire so the AI thinks on the next frame, a damage animation
                    // plays and the character returns to state 0 with a new goal.
                    if (!isDead && !sleep)
                    {
                        restoreRagDoll(no, true, true);
                        timer5 = -1f;
                        freeze = false;
                        anim.SetTrigger("damage");
                        state = 0;
                        newGoal();
                    }
                }
                return;
            }
            // Being hungry, tired or desperate for the toilet drains emotion at 0.05/s. The tests
            // are chained with else, so several unmet needs drain no faster than one.
            if (hungry > 70f)
            {
                emotion -= Time.deltaTime * 0.05f;
            }
            else if (power < 20f)
            {
                emotion -= Time.deltaTime * 0.05f;
            }
            else if (urine > 79f)
            {
                emotion -= Time.deltaTime * 0.05f;
            }
            // Everything below drives the Animator, so a character without one stops here.
            if (anim == null)
            {
                return;
            }
            // Types 40 and 41 run Mob. Types 50 and above run Zombie unless they are the player
            // under manual control. Both skip the human reaction code below.
            if (type >= 40 && type <= 41)
            {
                Mob();
                return;
            }
            if (type >= 50 && (no != playerNo || (no == playerNo && Main.Auto)))
            {
                Zombie();
                return;
            }
            // Clears the Zombie animator flag every frame for characters that reach the human
            // logic.
            if (anim)
            {
                anim.SetBool("Zombie", false);
            }
            // Under manual control the player runs only Player(). Under Main.Auto the player runs
            // Player() and then continues through the NPC logic below, unless the setup window is
            // open or it is waiting.
            if (no == playerNo)
            {
                if (!Main.Auto)
                {
                    Player();
                    return;
                }
                if (Main.Auto)
                {
                    Player();
                }

                if (setupWindow)
                {
                    return;
                }
                if (wait)
                {
                    ay = (ax = 0f);
                    if (anim && anim.enabled)
                    {
                        anim.SetFloat("speed", 0f);
                    }
                    return;
                }
            }
            // LOD is applied to non-player characters that have a skinned renderer.
            if (skinRender && no != playerNo)
            {
                LOD();
            }
            // sawSwing means this character noticed the player swinging something, within a view
            // range of 12. sawMurder means it noticed a murder: with an aimed weapon the range is 20
            // units and no sight test is made; otherwise the player must be lookable within 15. A
            // witnessed murder takes precedence over a swing, and zombie mode clears both.
            bool sawSwing = Main.chcc[playerNo].nowSwing;
            if (sawSwing && !lookable(playerNo, 12f))
            {
                sawSwing = false;
            }
            bool sawMurder = Main.chcc[playerNo].nowMurder;
            if (sawMurder)
            {
                if (isAimWeapon())
                {
                    if (getDistance(playerNo) > 20f)
                    {
                        sawMurder = false;
                    }
                }
                else if (!lookable(playerNo, 15f))
                {
                    sawMurder = false;
                }
            }
            if (sawMurder)
            {
                sawSwing = false;
            }
            if (main.isZombie)
            {
                sawMurder = (sawSwing = false);
            }
            // A player on a vehicle moving faster than 1.5 within 1.3 units makes this character
            // dodge into state 2 and lowers its reputation toward the player by 10.
            if (Main.chcc[playerNo].isMobile && state != 2 && Main.chcc[playerNo].speed > 1.5f && getDistance(playerNo) < 1.3f)
            {
                targetNo = playerNo;
                if (Main.English)
                {
                    showTalkText("Be careful!");
                }
                else
                {
                    showTalkText("あぶない");
                }
                setReputation2(no, playerNo, -10f);
                state = 2;
                newGoal();
                return;
            }
            // Types 40, 41, 47 and 49 witnessing a murder, or seeing the recorded murderer, go to
            // state 2. Any witness resets Main.humanKillerCount to zero.
            if (state != 2 && state != 1 && state != 4 && ((type >= 40 && type <= 41) || type == 47 || type == 49) && ((sawMurder || lookable(murderNo, 15f))))
            {
                Main.humanKillerCount = 0;
                if (Main.English)
                {
                    showTalkText("Oh god!");
                }
                else
                {
                    showTalkText("きゃー");
                }
                state = 2;
                newGoal();
                return;
            }
            // Students outside clubs 110 and 100 go to state 1 with the player as goal. In English
            // they always say they will tell a teacher and send character 2 a "seen by" message.
            // In the other language the message to character 2 is only sent for a witnessed
            // murder.
            if (state != 1 && state != 4 && type == 0 && clubNo != 110 && clubNo != 100 && ((sawMurder || lookable(murderNo, 15f))))
            {
                Main.humanKillerCount = 0;
                if (Main.English)
                {
                    showTalkText("Oh god!\nI'm gonna go\ntell the teachers");
                    Main.chcc[2].showMessage("It was seen by " + getName(no) + "(#" + (no + 1) + ")");
                }
                else
                {
                    if (sex == 0)
                    {
                        showTalkText("きゃー\n先生に伝えないと");
                    }
                    else
                    {
                        showTalkText("うわ\n先生に言わないと");
                    }
                    if (sawMurder)
                    {
                        Main.chcc[2].showMessage(getName(no) + "(#" + (no + 1) + ")に見られた");
                    }
                }
                // deadNo is only set from the nearest corpse when the murder itself was witnessed.
                // Seeing the murderer alone keeps the previous deadNo.
                if (sawMurder)
                {
                    deadNo = GetNearestHumanDead();
                }
                murderNo = playerNo;
                goal = Main.ch[murderNo];
                state = 1;
                newGoal();
                return;
            }
            // Teachers and members of clubs 110 and 100 instead head for the player in state 4
            // with captureReason 0. There is no return here, so the rest of the frame continues;
            // the following witness checks all require state != 4 and therefore skip.
            if (state != 4 && (isTeacher(type) || clubNo == 110 || clubNo == 100) && ((sawMurder || lookable(murderNo, 15f))))
            {
                Main.humanKillerCount = 0;
                if (Main.English)
                {
                    showTalkText("What are you up to?");
                    Main.chcc[2].showMessage("It was seen by " + getName(no) + "(#" + (no + 1) + ")");
                }
                else
                {
                    showTalkText("なにやってるの！？");
                    if (sawMurder)
                    {
                        Main.chcc[2].showMessage(getName(no) + "(#" + (no + 1) + ")に見られた");
                    }
                }
                murderNo = playerNo;
                goal = Main.ch[murderNo];
                goalNo = playerNo;
                captureReason = 0;
                state = 4;
                newGoal();
            }
            // The same group, seeing only a swing while no murderer is recorded, lowers its
            // reputation toward the player by 10 and moves to state 4 with captureReason 3.
            if (state != 4 && (isTeacher(type) || clubNo == 110 || clubNo == 100) && sawSwing && !sawMurder && murderNo < 0)
            {
                targetNo = playerNo;
                if (Main.English)
                {
                    showTalkText("Watch out!");
                    Main.chcc[2].showMessage("It was seen by " + getName(no) + "(#" + (no + 1) + ")");
                }
                else
                {
                    if (sex == 0)
                    {
                        showTalkText("あぶないでしょ");
                    }
                    else
                    {
                        showTalkText("あぶないだろ");
                    }
                    Main.chcc[2].showMessage(getName(no) + "(#" + (no + 1) + ")に見られました");
                }
                setReputation(no, playerNo, -10f);
                murderNo = playerNo;
                goal = Main.ch[murderNo];
                goalNo = playerNo;
                captureReason = 3;
                state = 4;
                newGoal();
            }
            // Ordinary students and the mob types 40, 41, 47 and 49 who see only a swing step away
            // into state 2 and stop processing for this frame.
            if (state != 4 && state != 2 && ((type == 0 && clubNo != 110 && clubNo != 100) || (type >= 40 && type <= 41) || type == 47 || type == 49) && sawSwing && !sawMurder)
            {
                targetNo = playerNo;
                if (Main.English)
                {
                    showTalkText("Be careful!");
                }
                else
                {
                    showTalkText("あぶない");
                }
                state = 2;
                newGoal();
                return;
            }
            // Types 48 and 46 react to a swing only when the player is lookable within 5, moving
            // to state 4 with captureReason 3 like the staff above.
            if (state != 4 && (type == 48 || type == 46) && sawSwing && !sawMurder && murderNo < 0 && lookable(playerNo, 5f))
            {
                targetNo = playerNo;
                if (Main.English)
                {
                    showTalkText("Watch out!");
                    Main.chcc[2].showMessage("It was seen by " + getName(no) + "(#" + (no + 1) + ")");
                }
                else
                {
                    showTalkText("なんだお前？");
                    Main.chcc[2].showMessage(getName(no) + "(#" + (no + 1) + ")に見られました");
                }
                murderNo = playerNo;
                goal = Main.ch[murderNo];
                goalNo = playerNo;
                captureReason = 3;
                state = 4;
                newGoal();
            }
            // The balloon is refreshed on each frame that gets past the witness checks.
            BaloonUpdate();
            // Toilet and dressing area intrusion checks run once per second on timerFast2. They
            // are skipped while this character is already in state 1, 2, 3 or 4.
            if (timerFast2 <= 0f)
            {
                timerFast2 = 1f;
                // The outer test admits either sex in its matching toilet. The inner test only
                // reacts when this character is sex 0 and sees a sex 1 character inside the
                // women's toilet within a view range of 5.
                if (((sex == 1 && inMensToilet) || (sex == 0 && inWomensToilet)) && state != 2 && state != 1 && state != 4 && state != 3)
                {
                    for (int i = 0; i < Main.ch.Count; i++)
                    {
                        if (i == no || Main.chcc[i] == null || Main.chcc[i].isDead || Main.chcc[i].isExit || Main.chcc[i].type >= 50)
                        {
                            continue;
                        }
                        if (sex == 0 && Main.chcc[i].sex == 1 && inWomensToilet && Main.chcc[i].inWomensToilet && lookable(i, 5f))
                        {
                            anim.SetTrigger("Surprised");
                            LookAtNow(i);
                            if (Main.English)
                            {
                                // When character 2 is sex 1 and this character is in state 20, the
                                // gentler line is used instead of "Get out!".
                                if (Main.chcc[2].sex == 1 && state == 20)
                                {
                                    showTalkText("I feel ashamed.");
                                }
                                else
                                {
                                    showTalkText("Get out!");
                                }
                            }
                            else if (Main.chcc[2].sex == 1 && state == 20)
                            {
                                showTalkText("入っちゃだめ");
                            }
                            else
                            {
                                showTalkText("きゃー\n男子がいる");
                            }
                            // If the intruder is character 2 and this character is a teacher, it
                            // records character 2 as reporter and murderer and moves to state 4
                            // with captureReason 2, with no goal object. Anyone else just steps
                            // away into state 2. The break stops at the first intruder found.
                            if (i == 2 && isTeacher(type))
                            {
                                reportNo = 2;
                                murderNo = 2;
                                deadNo = -1;
                                captureReason = 2;
                                state = 4;
                                goal = null;
                                goalNo = 2;
                                newGoal();
                            }
                            else
                            {
                                targetNo = i;
                                state = 2;
                                newGoal();
                            }
                            break;
                        }
                    }
                }
                // The dressing area check mirrors the toilet check, with the same sex test on both
                // sides, but uses captureReason 5 for the teacher case.
                if (sex == 0 && inDressingArea && state != 2 && state != 1 && state != 4 && state != 3)
                {
                    for (int j = 0; j < Main.ch.Count; j++)
                    {
                        if (j == no || Main.chcc[j] == null || Main.chcc[j].isDead || Main.chcc[j].isExit || Main.chcc[j].type >= 50)
                        {
                            continue;
                        }
                        if (Main.chcc[j].sex == 1 && Main.chcc[j].inDressingArea && lookable(j, 5f))
                        {
                            anim.SetTrigger("Surprised");
                            LookAtNow(j);
                            if (Main.English)
                            {
                                if (Main.chcc[2].sex == 1 && state == 20)
                                {
                                    showTalkText("I feel ashamed.");
                                }
                                else
                                {
                                    showTalkText("Get out!");
                                }
                            }
                            else if (Main.chcc[2].sex == 1 && state == 20)
                            {
                                showTalkText("入っちゃだめ");
                            }
                            else
                            {
                                showTalkText("きゃー\n男子がいる");
                            }
                            if (j == 2 && isTeacher(type))
                            {
                                reportNo = 2;
                                murderNo = 2;
                                deadNo = -1;
                                captureReason = 5;
                                state = 4;
                                goal = null;
                                goalNo = 2;
                                newGoal();
                            }
                            else
                            {
                                targetNo = j;
                                state = 2;
                                newGoal();
                            }
                            break;
                        }
                    }
                }
            }
            // This block and the next both run on the same timerFast expiry. The reset comes only
            // in the second block, so both see the expired timer.
            if (timerFast <= 0f)
            {
                // An Animator missing here is recovered only from the listed mecanim object names.
                // Its Zombie flag is then set from the type: 50 and above is true.
                if (anim == null && mecanim)
                {
                    if (mecanim.name == "f02_h_noRag" || mecanim.name == "f05_h_noRag" || mecanim.name == "m01_h_noRag" || mecanim.name == "furyo_norag" || mecanim.name == "Reimu_norag" || mecanim.name == "ZomOyaji_noRag" || mecanim.name == "zgirl_noRag" || mecanim.name == "zomOyaji")
                    {
                        anim = mecanim.GetComponent<Animator>();
                        if (anim)
                        {
                            if (type >= 50)
                            {
                                anim.SetBool("Zombie", true);
                            }
                            else
                            {
                                anim.SetBool("Zombie", false);
                            }
                        }
                    }
                }
                updateKasa();
                setupNPC2(no, true);
                updateMurderNo();
                // The thresholds 1, 5 and 30 on Main.humanKillerCount complete missions 12, 13 and
                // 14. The witness checks reset that count to zero, so the count is only kept by
                // going unseen.
                if (Main.humanKillerCount >= 1)
                {
                    main.SetMissionComplete(12);
                }
                if (Main.humanKillerCount >= 5)
                {
                    main.SetMissionComplete(13);
                }
                if (Main.humanKillerCount >= 30)
                {
                    main.SetMissionComplete(14);
                }
                // The heart effect starts when LoveMax has reached 100 toward another character
                // (LoveMaxNo, not itself) who is lookable within 6. It stops again if LoveMax
                // drops, LoveMaxNo becomes invalid, zombie mode begins or that character leaves
                // view.
                if (!isHeartMoving && LoveMax >= 100f && LoveMaxNo >= 0 && no != LoveMaxNo && heart != null && lookable(LoveMaxNo, 6f))
                {
                    heart.Play();
                    isHeartMoving = true;
                }
                if (isHeartMoving && heart != null && (LoveMax < 100f || LoveMaxNo < 0 || main.isZombie))
                {
                    heart.Stop();
                    isHeartMoving = false;
                }
                if (isHeartMoving && heart != null && !lookable(LoveMaxNo, 6f))
                {
                    heart.Stop();
                    isHeartMoving = false;
                }
                // lookableNearestNo is refreshed on this tick and is used by the blood check
                // below. Only non-players within 15 units of the camera turn to look at it.
                lookableNearestNo = GetNearest();
                if (no != playerNo && distCamera < 15f)
                {
                    LookNearestCharacter();
                }
                if (distCamera < 10f && isRendere)
                {
                    informationUpdate();
                }
            }
            // The next interval is 0.4 s plus no/500 when rendered and 0.8 s plus no/500 when not.
            // For example, character 50 on screen waits 0.5 s. Because the offset differs per
            // character, their checks fall on different frames.
            if (timerFast <= 0f)
            {
                if (isRendere)
                {
                    timerFast = 0.4f + no / 500f;
                }
                else
                {
                    timerFast = 0.8f + no / 500f;
                }
                // A toilet reservation (Main.Toilet01 or Main.Toilet02) is released once its
                // holder is no longer in state 18 and has moved 1.5 units or more from that
                // toilet.
                if (Main.Toilet01 == no && state != 18 && Vector3.Distance(base.transform.position, Main.Toilet01Pos.transform.position) >= 1.5f)
                {
                    Main.Toilet01 = -1;
                }
                if (Main.Toilet02 == no && state != 18 && Vector3.Distance(base.transform.position, Main.Toilet02Pos.transform.position) >= 1.5f)
                {
                    Main.Toilet02 = -1;
                }
                // The boys' toilets and the library, beach and council seats are released the
                // same way, once their holder is 1.5 units or more from the seat.
                freeSeats(main2.mensToilets, main2.mensToiletsOwn);
                freeSeats(main2.libChairs, main2.libChairsOwn);
                freeSeats(main2.SeaChairs, main2.SeaChairsOwn);
                freeSeats(main2.CouncilChairs, main2.CouncilChairsOwn);
                // A corpse or zombie only counts if it is lookable within 15. Otherwise the result
                // is set back to -1, so the checks below treat it as unseen.
                int nearestHumanDead = GetNearestHumanDead();
                if (nearestHumanDead != -1 && !lookable(nearestHumanDead, 15f))
                {
                    nearestHumanDead = -1;
                }
                int nearestZombie = GetNearestZombie();
                if (nearestZombie != -1 && !lookable(nearestZombie, 15f))
                {
                    nearestZombie = -1;
                }
                // The zombie reactions are tested in order, and the first match returns. Type 47
                // fights only zombies of type 51 and above; type 45 fights any zombie; other
                // humans fight (state 28) only when holding an aimed weapon and otherwise flee
                // (state 2).
                if (type == 47 && nearestZombie != -1 && Main.chcc[nearestZombie].type >= 51 && state != 28)
                {
                    targetNo = nearestZombie;
                    if (Main.English)
                    {
                        showTalkText("zombie!");
                    }
                    else
                    {
                        showTalkText("ゾンビだ");
                    }
                    state = 28;
                    newGoal();
                    return;
                }
                if (nearestZombie != -1 && type == 45 && state != 28)
                {
                    targetNo = nearestZombie;
                    if (Main.English)
                    {
                        showTalkText("zombie!");
                    }
                    else
                    {
                        showTalkText("ゾンビだ");
                    }
                    state = 28;
                    newGoal();
                    return;
                }
                // holdItem is tested through Unity's object-to-bool conversion, so a destroyed
                // item counts as empty.
                if (nearestZombie != -1 && type < 50 && state != 28 && holdItem && isAimWeapon())
                {
                    targetNo = nearestZombie;
                    if (Main.English)
                    {
                        showTalkText("zombie!");
                    }
                    else
                    {
                        showTalkText("ゾンビだ");
                    }
                    state = 28;
                    newGoal();
                    return;
                }
                if (state != 2 && state != 28 && nearestZombie != -1 && type < 50)
                {
                    targetNo = nearestZombie;
                    if (Main.English)
                    {
                        showTalkText("zombie!");
                    }
                    else
                    {
                        showTalkText("ゾンビだ");
                    }
                    state = 2;
                    newGoal();
                    return;
                }
                // A student whose nearest visible character is the player with bloody at 3 or more
                // reacts to the blood with state 2.
                if (state != 2 && state != 1 && state != 4 && state != 3 && lookableNearestNo == playerNo && Main.chcc[lookableNearestNo].bloody >= 3 && type == 0 && type < 50)
                {
                    targetNo = lookableNearestNo;
                    if (Main.English)
                    {
                        showTalkText("You have\nbloood!");
                    }
                    else if (sex == 0)
                    {
                        showTalkText("血まみれよ!");
                    }
                    else
                    {
                        showTalkText("血まみれだ!");
                    }
                    state = 2;
                    newGoal();
                    return;
                }
                // Students and type 47 who see a corpse they have not already reported go to state
                // 1 with no known murderer. deadNo records the corpse, so the same body does not
                // trigger the reaction again.
                if ((type == 0 || type == 47) && nearestHumanDead != -1 && murderNo < 0 && deadNo != nearestHumanDead && state != 28 && state != 1 && state != 2 && !sawMurder)
                {
                    if (Main.English)
                    {
                        showTalkText("Oh my gosh!\n What have you done!");
                    }
                    else
                    {
                        showTalkText("死んでる");
                    }
                    deadNo = nearestHumanDead;
                    murderNo = -1;
                    state = 1;
                    newGoal();
                    return;
                }
                // Types 1 to 3, on finding a corpse: if another teacher has already claimed it
                // through targetedTeacher, they only say a line and carry on with this tick.
                // Otherwise they take it over in state 3.
                if (type >= 1 && type <= 3 && nearestHumanDead != -1 && murderNo < 0 && deadNo != nearestHumanDead && state != 28 && state != 4 && state != 3 && !sawMurder)
                {
                    if (Main.chcc[nearestHumanDead].targetedTeacher != -1)
                    {
                        if (Main.English)
                        {
                            showTalkText("It’s up to you");
                        }
                        else
                        {
                            showTalkText("まかせる");
                        }
                    }
                    else
                    {
                        if (Main.English)
                        {
                            showTalkText("Oh my!\nThat's horrible!\nWho could have done this!");
                        }
                        else
                        {
                            showTalkText("死んでる");
                        }
                        deadNo = nearestHumanDead;
                        murderNo = -1;
                        state = 3;
                        newGoal();
                        return;
                    }
                }
                // Type 4 takes over any corpse it sees in state 3 without checking
                // targetedTeacher.
                if (type == 4 && nearestHumanDead != -1 && murderNo < 0 && deadNo != nearestHumanDead && state != 4 && state != 3 && !sawMurder)
                {
                    if (Main.English)
                    {
                        showTalkText("Oh my!\nThat's horrible!\nWho could have done this!");
                    }
                    else
                    {
                        showTalkText("死んでる");
                    }
                    deadNo = nearestHumanDead;
                    murderNo = -1;
                    state = 3;
                    newGoal();
                    return;
                }
                // Type 45 only responds to corpses of type 45, with the same check of
                // targetedTeacher as types 1 to 3.
                if (type == 45 && nearestHumanDead != -1 && Main.chcc[nearestHumanDead].type == 45 && murderNo < 0 && deadNo != nearestHumanDead && state != 28 && state != 4 && state != 3 && isTeacher(type) && !sawMurder)
                {
                    if (Main.chcc[nearestHumanDead].targetedTeacher != -1)
                    {
                        if (Main.English)
                        {
                            showTalkText("It’s up to you");
                        }
                        else
                        {
                            showTalkText("まかせる");
                        }
                    }
                    else
                    {
                        if (Main.English)
                        {
                            showTalkText("Oh my!\nThat's horrible!\nWho could have done this!");
                        }
                        else
                        {
                            showTalkText("死んでる");
                        }
                        deadNo = nearestHumanDead;
                        murderNo = -1;
                        state = 3;
                        newGoal();
                        return;
                    }
                }
                // A full bladder (100) starts the statePee coroutine and ends this tick. It does
                // not apply while waiting or while in state 1, 2, 3 or 4.
                if (urine >= 100f && type < 50 && !wait && state != 1 && state != 2 && state != 4 && state != 3)
                {
                    StartCoroutine(statePee());
                    return;
                }
                // At 80 urine, sex 0 characters of type 5 and below or type 46 head for toilet03
                // in state 18. Sex 1 characters of any type go to state 37, whose goal newGoal
                // chooses.
                if (urine >= 80f && (type <= 5 || type == 46) && sex == 0 && state != 4 && state != 3 && state != 1 && state != 2 && state != 18 && state != 37)
                {
                    if (Main.English)
                    {
                        showTalkText("I have to pee\nreally bad!");
                    }
                    else
                    {
                        showTalkText("トイレに行こう");
                    }
                    // A student leaving a started class says it is going to the toilet. This text
                    // replaces the line shown just before. Main.startStudy is indexed by class
                    // number minus one, so class numbers start at 1.
                    if (type == 0 && state == 11 && Main.startStudy[getMyClassNo(no) - 1])
                    {
                        if (Main.English)
                        {
                            showTalkText("Teacher\nI'm going\n to the restroom.");
                        }
                        else
                        {
                            showTalkText("先生\nトイレに\n行ってきます");
                        }
                    }
                    state = 18;
                    goal = toilet03;
                    newGoal();
                    return;
                }
                if (urine >= 80f && sex == 1 && state != 4 && state != 3 && state != 1 && state != 2 && state != 18 && state != 37)
                {
                    if (Main.English)
                    {
                        showTalkText("I have to pee\nreally bad!");
                    }
                    else
                    {
                        showTalkText("トイレに行こう");
                    }
                    if (type == 0 && state == 11 && Main.startStudy[getMyClassNo(no) - 1])
                    {
                        if (Main.English)
                        {
                            showTalkText("Teacher\nI'm going\n to the restroom.");
                        }
                        else
                        {
                            showTalkText("先生\nトイレに\n行ってきます");
                        }
                    }
                    state = 37;
                    newGoal();
                    return;
                }
                // talkNearest is only tried once timer2 has expired, and not while in an alarm,
                // toilet or class state (1, 2, 3, 4, 11, 18, 37).
                if (timer2 <= 0f && state != 4 && state != 3 && state != 1 && state != 2 && state != 18 && state != 37 && state != 11)
                {
                    talkNearest();
                }
                // Need complaints only appear within 15 units of the camera and outside
                // conversation. isBarabara > 0 always takes priority and costs 1 emotion per
                // second. The other complaints wait for an empty balloon.
                if (distCamera < 15f && !isCommunicate && (no != playerNo || Main.Auto))
                {
                    if (Main.English)
                    {
                        if (isBarabara > 0)
                        {
                            emotion -= Time.deltaTime;
                            showTalkText("Ouch!");
                        }
                        else if (hungry > 76f && fukidasi.text == string.Empty)
                        {
                            showTalkText("I'm hungry.");
                        }
                        else if (power < 15f && fukidasi.text == string.Empty)
                        {
                            showTalkText("I'm tired.");
                        }
                        else if (sex == 0 && state != 18 && urine > 79f && fukidasi.text == string.Empty)
                        {
                            showTalkText("I'm bursting!");
                        }
                        else if (sex == 1 && state != 37 && urine > 79f && fukidasi.text == string.Empty)
                        {
                            showTalkText("I'm bursting!");
                        }
                    }
                    else if (isBarabara > 0)
                    {
                        emotion -= Time.deltaTime;
                        showTalkText("痛い");
                    }
                    else if (hungry > 76f && fukidasi.text == string.Empty)
                    {
                        showTalkText("腹減ったあ");
                    }
                    else if (power < 15f && fukidasi.text == string.Empty)
                    {
                        showTalkText("疲れた");
                    }
                    else if (sex == 0 && state != 18 && urine > 79f && fukidasi.text == string.Empty)
                    {
                        showTalkText("トイレ行きたい");
                    }
                    else if (sex == 1 && state != 37 && urine > 79f && fukidasi.text == string.Empty)
                    {
                        showTalkText("トイレ行きたい");
                    }
                }
                // At 80 hunger, food already in hand is eaten through the eatFood coroutine.
                // Without food, a character with money of at least 120 goes shopping. Type 45
                // always goes to /WayPoint/shop2. At a datetime of 64800 or later it is a coin
                // flip between that shop (state 26) and state 34. Earlier it is a coin flip
                // between /School/shop2 (state 16), which needs a living Main.shopperNo, and state
                // 34.
                if (hungry >= 80f && state != 4 && state != 3 && state != 1 && state != 2 && state != 37 && state != 18 && state != 34 && state != 16 && state != 26)
                {
                    if (holdItem != null && isFoods(holdItem))
                    {
                        if (!isStateEat) StartCoroutine(eatFood());
                    }
                    else if (money >= 120)
                    {
                        if (type == 45)
                        {
                            state = 26;
                            goal = GameObject.Find("/WayPoint/shop2");
                            newGoal();
                            return;
                        }
                        if (main.datetime >= 64800f)
                        {
                            // Random.Range(0, 10000) below 5000 happens half of the time.
                            if (UnityEngine.Random.Range(0, 10000) < 5000)
                            {
                                state = 26;
                                goal = GameObject.Find("/WayPoint/shop2");
                                newGoal();
                            }
                            else
                            {
                                state = 34;
                                newGoal();
                            }
                        }
                        else if (UnityEngine.Random.Range(0, 10000) < 5000 && Main.shopperNo >= 0 && !Main.chcc[Main.shopperNo].isDead)
                        {
                            state = 16;
                            goal = GameObject.Find("/School/shop2");
                            newGoal();
                        }
                        else
                        {
                            state = 34;
                            newGoal();
                        }
                    }
                }
            }
            // The animator's speed is zeroed on every frame. The movement code sets it again when
            // the character is actually walking, so standing still is the default.
            if (anim && anim.enabled)
            {
                anim.SetFloat("speed", 0f);
            }
            // During a conversation, emotion rises 0.5 per second. Within 8 units of the camera
            // the balloon is forced on and the head is turned to the partner. No walking happens
            // this frame.
            if (isCommunicate && talkingNo >= 0)
            {
                emotion += Time.deltaTime * 0.5f;
                if (distCamera < 8f && Baloon)
                {
                    Baloon.SetActive(true);
                    Fukidasi.SetActive(true);
                    LookAtNow(talkingNo);
                    lookTarget = talkingNo;
                    LookAtTarget(talkingNo);
                }
                return;
            }
            // Walking requires not waiting, a non-zero speed and a goal not yet reached (isGoal).
            if (!wait && speed != 0f && !isGoal)
            {
                // On a vehicle the character is posed seated. For mobileNo 6, both bike wheels
                // spin by 600 × speed degrees per second. bikeAngle advances at speed degrees per
                // second and wraps at 360.
                if (isMobile)
                {
                    anim.SetBool("SitDown", true);
                    if (mobileNo == 6 && BikeZenrin)
                    {
                        bikeAngle += Time.deltaTime * speed;
                        if (bikeAngle >= 360f)
                        {
                            bikeAngle -= 360f;
                        }
                        BikeZenrin.transform.Rotate(new Vector3(600f * speed * Time.deltaTime, 0f, 0f));
                        BikeKourin.transform.Rotate(new Vector3(600f * speed * Time.deltaTime, 0f, 0f));
                    }
                }
                // On foot, the posture flags are cleared and the crouch flag is set from isCrouch.
                if (!isMobile)
                {
                    if (anim && anim.enabled)
                    {
                        if (isCrouch)
                        {
                            anim.SetBool("Crouch", true);
                        }
                        else
                        {
                            anim.SetBool("Crouch", false);
                        }
                        anim.SetBool("Piano", false);
                        anim.SetBool("BlackBoard", false);
                        anim.SetBool("Sleep", false);
                        anim.SetBool("SitDown", false);
                        anim.SetBool("SitDown2", false);
                        anim.SetBool("SitDown3", false);
                        anim.SetBool("typing", false);
                        anim.SetBool("Bath", false);
                        anim.SetBool("Sanity", false);
                        if (anim.GetBool("SitDown"))
                        {
                            return;
                        }
                        if (anim.GetBool("SitDown2"))
                        {
                            return;
                        }
                        // Movement waits while a sit, greet, surprise, emotion, damage or fire
                        // animation, or a transition out of sitting, is still playing, so the
                        // character does not slide.
                        if (isAnime("SitDown"))
                        {
                            return;
                        }
                        if (isAnime("SitDown2"))
                        {
                            return;
                        }
                        if (isAnime("Greet"))
                        {
                            return;
                        }
                        if (isAnime("Greet2"))
                        {
                            return;
                        }
                        if (isAnime("Surprised"))
                        {
                            return;
                        }
                        if (isAnime("Joy"))
                        {
                            return;
                        }
                        if (isAnime("damage"))
                        {
                            return;
                        }
                        if (isAnime("Sad"))
                        {
                            return;
                        }
                        if (isAnime("Fire"))
                        {
                            return;
                        }
                        if (isAnimeTransit("SitDown -> idle"))
                        {
                            return;
                        }
                        if (isAnimeTransit("SitDown2 -> idle"))
                        {
                            return;
                        }
                        if (isAnimeTransit("SitDown -> Walk"))
                        {
                            return;
                        }
                        if (isAnimeTransit("SitDown -> Run"))
                        {
                            return;
                        }
                        // Poses, janken, dances and hugs are cut straight to idle so that walking
                        // can start at once.
                        if (isAnime("Seiza"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Sleep2"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Peace"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("UsaPeace"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Pose2"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Pose3"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Pose4"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Pose5"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Pose6"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Pose7"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("JankenGu"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("JankenPa"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("JankenChoki"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Dance"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Dance2"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Dance3"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Dance4"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Dance5"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                        if (isAnime("Hug"))
                        {
                            anim.CrossFade("idle", 0f);
                        }
                    }
                    // With the animator disabled, it is switched on just long enough to read the
                    // sit flags. If the character is seated it is left on and the method returns;
                    // otherwise it is switched off again.
                    if (anim && !anim.enabled)
                    {
                        anim.enabled = true;
                        if (anim.GetBool("SitDown"))
                        {
                            return;
                        }
                        if (anim.GetBool("SitDown2"))
                        {
                            return;
                        }
                        anim.enabled = false;
                    }
                }
                // isSitdown and isSleep are cleared, and ob1 and ob2 are hidden once the character
                // starts moving.
                isSitdown = false;
                isSleep = false;
                if (ob1 && ob1.active)
                {
                    ob1.SetActive(false);
                }
                if (ob2 && ob2.active)
                {
                    ob2.SetActive(false);
                }
                if (!isMobile)
                {
                    // The walk speed sent to the animator is speed scaled by Main.speed2 and
                    // Main.speed4, the same factors that scale the distance moved.
                    anim.SetFloat("speed", speed * Main.speed2 * Main.speed4);
                }
                // While chasing a character in state 4, the final approach bypasses the path.
                // Within 0.4 units the chaser stops; within 1.5 it steers straight at the target;
                // between 1.5 and 2 it does the same unless the target is jumping. Farther away,
                // path following takes over.
                if (state == 4 && goal && goalNo >= 0)
                {
                    float distToGoal = Vector3.Distance(base.transform.position, goal.transform.position);
                    if (distToGoal < 0.4f)
                    {
                        isGoal = true;
                        if (anim && anim.enabled)
                        {
                            anim.SetFloat("speed", 0f);
                        }
                        return;
                    }
                    if (distToGoal < 1.5f)
                    {
                        // Only the yaw of the look rotation is kept, and the body turns toward it
                        // at a rate of 10 × speed4 per second.
                        Quaternion turn = Quaternion.LookRotation(goal.transform.position - base.transform.position);
                        turn = Quaternion.Euler(0f, turn.eulerAngles.y, 0f);
                        base.transform.rotation = Quaternion.Lerp(base.transform.rotation, turn, Time.deltaTime * 10f * Main.speed4);
                        // The step follows the body's forward direction with its y replaced by the
                        // y of the direction to the goal, so the chaser can climb or descend
                        // toward a target at a different height.
                        Vector3 toGoal = (goal.transform.position - base.transform.position).normalized;
                        Vector3 step = base.transform.forward;
                        step.y = toGoal.y;
                        step = step.normalized;
                        base.transform.position += step * Time.deltaTime * speed * Main.speed2 * Main.speed4;
                        return;
                    }
                    else if (distToGoal < 2f && !Main.chcc[goalNo].isJump)
                    {
                        Quaternion turn = Quaternion.LookRotation(goal.transform.position - base.transform.position);
                        turn = Quaternion.Euler(0f, turn.eulerAngles.y, 0f);
                        base.transform.rotation = Quaternion.Lerp(base.transform.rotation, turn, Time.deltaTime * 10f * Main.speed4);
                        Vector3 toGoal = (goal.transform.position - base.transform.position).normalized;
                        Vector3 step = base.transform.forward;
                        step.y = toGoal.y;
                        step = step.normalized;
                        base.transform.position += step * Time.deltaTime * speed * Main.speed2 * Main.speed4;
                        return;
                    }
                }
                // Once per second (every 3 s for type 50 and above), a path toward a living
                // character is re-planned if the target has moved more than 1 unit from goalPos
                // plus goalBias. Heights closer than 1.5 are ignored. For example, with goalPos
                // (0,0,0), the goal at (0,1,1.2) and goalBias zero, y snaps to 1, the distance is
                // 1.2, and calcPath runs.
                if (timer <= 0f && goal != null && goalNo >= 0 && Main.chcc[goalNo] != null && !Main.chcc[goalNo].isDead)
                {
                    timer = 1f;
                    if (type >= 50)
                    {
                        timer = 3f;
                    }
                    Vector3 plannedPos = goalPos;
                    if (Mathf.Abs(plannedPos.y - goal.transform.position.y) < 1.5f)
                    {
                        plannedPos.y = goal.transform.position.y;
                    }
                    float goalMoved = Vector3.Distance(plannedPos, goal.transform.position + goalBias);
                    if (goalMoved > 1f)
                    {
                        calcPath();
                        return;
                    }
                }
                // Club activity states 9, 10 and 29 re-check their goal object the same way, once
                // per second.
                if (timer <= 0f && goal != null && clubNo > 0 && (state == 9 || state == 10 || state == 29))
                {
                    timer = 1f;
                    Vector3 plannedPos = goalPos;
                    if (Mathf.Abs(plannedPos.y - goal.transform.position.y) < 1.5f)
                    {
                        plannedPos.y = goal.transform.position.y;
                    }
                    float goalMoved = Vector3.Distance(plannedPos, goal.transform.position + goalBias);
                    if (goalMoved > 1f)
                    {
                        calcPath();
                        return;
                    }
                }
                // Arrival is measured with small height differences ignored. For example, standing
                // 0.3 units from goalPos on a 1 unit step still counts as within 0.4.
                Vector3 myPos = base.transform.position;
                if (Mathf.Abs(myPos.y - goalPos.y) < 1.5f)
                {
                    myPos.y = goalPos.y;
                }
                float goalDist = Vector3.Distance(myPos, goalPos);
                if (goalDist < 0.4f)
                {
                    // Before arriving at a goal that is a living character, the code checks that
                    // the target is still near goalPos. If it has moved more than 1 unit away, the
                    // path is recalculated instead.
                    if (goal && goalNo >= 0 && !Main.chcc[goalNo].isDead)
                    {
                        goalDist = Vector3.Distance(goal.transform.position + goalBias, goalPos);
                        if (goalDist > 1f)
                        {
                            calcPath();
                            return;
                        }
                    }
                    // On arrival the character is snapped exactly onto goalPos, so the next
                    // state's action starts from the intended spot.
                    base.transform.position = goalPos;
                    isGoal = true;
                    if (anim && anim.enabled)
                    {
                        anim.SetFloat("speed", 0f);
                    }
                }
                else
                {
                    // An empty path means there is nowhere to walk. isGoal2 is set and the
                    // character stands still.
                    if (path.corners.Length == 0)
                    {
                        isGoal2 = true;
                        if (anim && anim.enabled)
                        {
                            anim.SetFloat("speed", 0f);
                        }
                        return;
                    }
                    // index is clamped into the range of path.corners, since a new path can be
                    // shorter than the old index.
                    if (index > path.corners.Length - 1)
                    {
                        index = path.corners.Length - 1;
                    }
                    if (index < 0)
                    {
                        index = 0;
                    }
                    Vector3 myPosAtCorner = base.transform.position;
                    if (Mathf.Abs(myPosAtCorner.y - path.corners[index].y) < 1.5f)
                    {
                        myPosAtCorner.y = path.corners[index].y;
                    }
                    float cornerDist = Vector3.Distance(myPosAtCorner, path.corners[index]);
                    // A corner within 0.3 units (height ignored within 1.5) counts as reached. The
                    // character is snapped onto it and moves on to the next corner; at the last
                    // corner, isGoal2 is set.
                    if (cornerDist < 0.3f)
                    {
                        base.transform.position = path.corners[index];
                        if (index < path.corners.Length - 1)
                        {
                            index++;
                            NextPos = path.corners[index];
                        }
                        else
                        {
                            if (anim && anim.enabled)
                            {
                                anim.SetFloat("speed", 0f);
                            }
                            isGoal2 = true;
                        }
                    }
                    else
                    {
                        // Between corners the body faces the corner by yaw only and moves straight
                        // along the 3D direction to it, at speed × Main.speed2 × Main.speed4.
                        Quaternion facing = Quaternion.LookRotation(path.corners[index] - base.transform.position);
                        facing = Quaternion.Euler(0f, facing.eulerAngles.y, 0f);
                        Vector3 toCorner = (path.corners[index] - base.transform.position).normalized;
                        // isSakamichi is set when the direction's y is 0.1 or more in size. It
                        // keeps the agent from being re-enabled in the AI tick above.
                        isSakamichi = true;
                        if (toCorner.y < 0.1f && toCorner.y > -0.1f)
                        {
                            isSakamichi = false;
                        }
                        Vector3 position = base.transform.position + toCorner * Time.deltaTime * speed * Main.speed2 * Main.speed4;
                        base.transform.SetPositionAndRotation(position, facing);
                        // Walking costs energy except in state 13: power falls 0.15 and hunger
                        // rises 0.06 per unit of speed per second. For example, speed 2 for 10 s
                        // costs 3 power and adds 1.2 hunger.
                        if (state != 13)
                        {
                            power -= speed * Time.deltaTime * 0.15f;
                            hungry += speed * Time.deltaTime * 0.06f;
                        }
                    }
                }
            }
        }

        // Frees each seat this character holds once it is 1.5 units or more from that seat.
        void freeSeats(GameObject[] seats, int[] own)
        {
            for (int i = 0; i < own.Length; i++)
            {
                if (own[i] == no && Vector3.Distance(base.transform.position, seats[i].transform.position) >= 1.5f)
                {
                    own[i] = -1;
                }
            }
        }
    }
}
