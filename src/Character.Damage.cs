/*
 * Resolves a hit on this character, then handles the follow-on states. Each getDamage variant
 * returns early when the character has exited or the timer3 cooldown is still positive. Otherwise
 * it scales the damage and branches on three cases: the target is already down, it is of type 50
 * or above, or it is any other character. A kill goes through kill, moves money between the victim
 * and the attacker's Main.chcc entry, and bumps shared counters and missions on main. It also ends
 * the game when the victim's number equals playerNo. A survivor switches state and calls newGoal,
 * and clearMurderNo and updateMurderNo undo the murderNo and state links that characters hold on
 * each other. The move coroutines re-path until isGoal is set, and stateShrine uses them to walk
 * to a way point and play a pose.
 */
namespace Yandere
{
    using System;
    using System.Collections;
    using UnityEngine;
    
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Applies one hit from the character at index no2 (negative means no indexed attacker) to
        /// this character, on the body part named by parts. The three branches are exclusive, so a
        /// hit lands in exactly one of them: already down, type 50 or above, or any other
        /// character. Damage is multiplied by 1.3 before any branch, and only the last branch adds
        /// body-part multipliers. Example: damage 10 becomes 13, then 26 on a Head or Neck part.
        /// </summary>
        public void getDamage2(int no2, string parts, Vector3 pos, Vector3 forward, float attackpower, float damage)
        {
            // A character that has exited ignores every hit, and no cooldown is started.
            if (isExit)
            {
                return;
            }
            // timer3 works as a hit cooldown: while it is positive the whole call is dropped. This
            // method only reads it and sets it, so the 0.4 written below blocks further hits until
            // something lowers it again.
            if (timer3 > 0)
            {
                return;
            }
            timer3 = 0.4f;
            // When caniOS is false, types below 5 take zero damage, but the rest of the logic
            // still runs. The reaction, voice and the minimum reputation loss of 2 therefore still
            // apply.
            if (!main.caniOS() && (type < 5))
            {
                damage = 0;
            }
            damage *= 1.3f;
            // Blood needs both the BloodOk flag and caniOS. The spawned effect is destroyed after
            // 3 seconds so copies do not pile up.
            if (Main.BloodOk && main.caniOS())
            {
                Debug.Log("blood effect");
                playSound(main.se6);
                GameObject blood = Instantiate(this.ps, pos, Quaternion.identity);
                Destroy(blood, 3f);
            }
            // Down covers dead, rag-dolled, or hp at or below 0, so a character with no hp left
            // but not yet rag-dolled also lands here. Neither hp nor money changes in this branch.
            if (isDead || isRagDoll || (hp <= 0))
            {
                if (no2 == 2)
                {
                    Main.chcc[no2].emotion += 1f;
                }
                // Pushes the body with an impulse of forward plus up, each scaled by attackpower.
                // For example, forward (0,0,1) with attackpower 5 gives (0,5,5) on both the hip
                // and the torso bodies. The null checks let a character missing either part still
                // take the hit.
                if (!isNoRagDoll)
                {
                    if ((this.playerHipmaster != null) && this.playerHipmaster.GetComponent<Rigidbody>())
                    {
                        this.playerHipmaster.GetComponent<Rigidbody>().AddForce((forward * attackpower) + (Vector3.up * attackpower), ForceMode.Impulse);
                    }
                    if ((this.playerTorso != null) && this.playerTorso.GetComponent<Rigidbody>())
                    {
                        this.playerTorso.GetComponent<Rigidbody>().AddForce((forward * attackpower) + (Vector3.up * attackpower), ForceMode.Impulse);
                    }
                }
                // For attacker 2, a down target of type 50 or above clears the murder flags
                // everywhere. Any other down target marks nowMurder, unless zombie mode is on,
                // which clears the flags again at once.
                if (no2 == 2)
                {
                    if (type >= 50)
                    {
                        clearMurderNo(no2);
                        Main.chcc[no2].nowMurder = false;
                        Main.chcc[no2].nowSwing = false;
                    }
                    else
                    {
                        Main.chcc[no2].nowMurder = true;
                        if (main.isZombie)
                        {
                            clearMurderNo(no2);
                        }
                    }
                }
                // The head of a type 50 body comes off only once: existHead is cleared before the
                // coroutine starts, so later Head or Neck hits skip this.
                if ((type == 50) && existHead)
                {
                    // IndexOf matches substrings and is case-sensitive, so any part name
                    // containing "Head" or "Neck" counts, for example a bone named "HeadTop".
                    if ((parts.IndexOf("Head") >= 0) || (parts.IndexOf("Neck") >= 0))
                    {
                        existHead = false;
                        base.StartCoroutine(makeHeadAndNoHead());
                    }
                }
            }
            else if (type >= 50)
            {
                // Living targets of type 50 and above take the 1.3-scaled damage with no body-part
                // multiplier.
                playSound(main.se5);
                if ((type == 50) && existHead)
                {
                    if ((parts.IndexOf("Head") >= 0) || (parts.IndexOf("Neck") >= 0))
                    {
                        existHead = false;
                        // Spawns a copy of main.zomHead two units above the body with the body's
                        // rotation. It strips the "(Clone)" suffix Unity adds to instantiated
                        // names, so name-based lookups see the plain prefab name.
                        GameObject head = Instantiate(main.zomHead);
                        if (head != null)
                        {
                            head.name = head.name.Replace("(Clone)", string.Empty);
                        }
                        head.transform.position = base.transform.position + (Vector3.up * 2f);
                        head.transform.rotation = base.transform.rotation;
                    }
                }
                // When attacker 2 hits such a target, every pursuit aimed at it is dropped, its
                // freeze and swing flags are cleared, and zombie mode is switched on for the whole
                // game.
                if (no2 == 2)
                {
                    clearMurderNo(no2);
                    if (Main.chcc[no2].freeze)
                    {
                        Main.chcc[no2].freeze = false;
                    }
                    Main.chcc[no2].nowMurder = false;
                    Main.chcc[no2].nowSwing = false;
                    main.isZombie = true;
                }
                hp -= damage;
                emotion -= 30f;
                // The no2 >= 0 test runs first, so Main.chcc is never indexed with a negative
                // number. Reputation moves by damage/60; for example, 13 damage passes about 0.217
                // to setAllReputation.
                if ((no2 >= 0) && (Main.chcc[no2].type <= 5))
                {
                    main.setAllReputation(no2, damage / 60f);
                }
                // Losing the head counts as a kill even when hp is still above 0.
                if ((hp <= 0) || !existHead)
                {
                    hp = 0;
                    // Missions 7, 8 and 9 unlock at 10, 100 and 200 counted kills, and each is
                    // requested again on every later player kill. For example, at count 150,
                    // missions 7, 8 and 6 are all set once more. Mission 6 is set on every player
                    // kill in this branch.
                    if (no2 == this.playerNo)
                    {
                        Main.chcc[no2].zombieKillCount++;
                        main.env1.zombieKillerCount++;
                        if (main.env1.zombieKillerCount >= 10)
                        {
                            main.SetMissionComplete(7);
                        }
                        if (main.env1.zombieKillerCount >= 100)
                        {
                            main.SetMissionComplete(8);
                        }
                        if (main.env1.zombieKillerCount >= 200)
                        {
                            main.SetMissionComplete(9);
                        }
                        main.SetMissionComplete(6);
                        // The thank-you coroutine runs on the component of the character at
                        // goalNo, not on this one, so it is tied to that object's lifetime. The
                        // values -1 and 2 are excluded.
                        if ((goalNo != -1) && (goalNo != 2))
                        {
                            Main.chcc[goalNo].StartCoroutine(ThankYou(goalNo));
                        }
                    }
                    if ((no2 != this.playerNo) && (type == 0))
                    {
                        main.SetMissionComplete(10);
                    }
                    // Loot is 20–40% of money, tripled for type 0x36. For attacker 2 the victim
                    // keeps all its money: the attacker gains 30% of the loot, and dropCoin gets
                    // the full loot. For any other indexed attacker, the loot moves from victim to
                    // attacker, truncated to int. For example, money 100 and loot 33.7 leave 66
                    // and give 33.
                    float loot = money * UnityEngine.Random.Range(0.2f, 0.4f);
                    if (type == 0x36)
                    {
                        loot *= 3f;
                    }
                    if (no2 == 2)
                    {
                        Main.chcc[no2].money += (int) (loot * 0.3f);
                        main.dropCoin(loot, base.transform.position);
                    }
                    else if (no2 >= 0)
                    {
                        money = (int) (money - loot);
                        Main.chcc[no2].money += (int) loot;
                    }
                    pointText("Killed", Color.red);
                    kill(forward, attackpower, 0f);
                    if (no2 >= 0)
                    {
                        Main.chcc[no2].emotion += 10f;
                    }
                    // Checks the victim's own number, so a character that is the player dying here
                    // ends the game whoever struck it.
                    if (no == this.playerNo)
                    {
                        Main.isGameOver = true;
                        GameOver0();
                    }
                    // For attacker 2, the Joy animation plays only when that attacker is not the
                    // player, and the global count "AllZomKilled" is raised by 1 through
                    // webApiInc.
                    if (no2 == 2)
                    {
                        if (no2 != this.playerNo)
                        {
                            Main.chcc[no2].anim.SetTrigger("Joy");
                        }
                        main.webApiInc("AllZomKilled", 1);
                    }
                }
                else
                {
                    // The float damage goes straight into the text, for example "-13hp", or
                    // "-16.9hp" for 13 × 1.3.
                    pointText("-" + damage + "hp", Color.red);
                    // The damage trigger fires only while not yet crouching, so only the first
                    // surviving hit plays it. After that the body stays crawling, because isCrouch
                    // and ZomCrawl are set and ZomWalk is cleared.
                    if (!isCrouch && anim)
                    {
                        anim.SetTrigger("damage");
                    }
                    if (no2 >= 0)
                    {
                        Main.chcc[no2].emotion += 3f;
                    }
                    isCrouch = true;
                    if (anim)
                    {
                        anim.SetBool("ZomCrawl", true);
                    }
                    if (anim)
                    {
                        anim.SetBool("ZomWalk", false);
                    }
                }
            }
            else if ((no2 == this.playerNo) && Main.chcc[no2].holdItem && (Main.chcc[no2].holdItem.name == "TeddyBear"))
            {
                // Reached only when the player hits a living character below type 50 while holding
                // an item named TeddyBear. No body-part multiplier applies and no reputation is
                // lost, and a survivor moves to state 2 instead of chasing. A kill here also still
                // sets nowMurder, unless zombie mode clears it.
                killedVoice(no);
                hp -= damage;
                if (hp <= 0)
                {
                    hp = 0;
                    pointText("Killed", Color.red);
                    kill(forward, attackpower, 0f);
                    Main.chcc[no2].nowMurder = true;
                    if (main.isZombie)
                    {
                        clearMurderNo(no2);
                    }
                }
                else
                {
                    // A sleeping target is taken out of the rag doll and woken before it reacts.
                    if (sleep)
                    {
                        restoreRagDoll(no, true, true);
                        sleep = false;
                    }
                    if (Main.English)
                    {
                        showTalkText("Ouch!");
                    }
                    else
                    {
                        showTalkText("痛い");
                    }
                    // newGoal runs only on the change into state 2, so repeated hits do not
                    // restart planning.
                    if (state != 2)
                    {
                        state = 2;
                        newGoal();
                    }
                }
            }
            else
            {
                // Head or Neck doubles damage. Torso, Hips, Spine or HipMaster multiply it by 1.5
                // and also double attackpower, which strengthens the knock-back impulse in kill.
                // Example: 13 becomes 26 on the head, or 19.5 on the torso.
                if ((parts.IndexOf("Head") >= 0) || (parts.IndexOf("Neck") >= 0))
                {
                    damage *= 2f;
                }
                else if (((parts.IndexOf("Torso") >= 0) || (parts.IndexOf("Hips") >= 0)) || ((parts.IndexOf("Spine") >= 0) || (parts.IndexOf("HipMaster") >= 0)))
                {
                    damage *= 1.5f;
                    attackpower *= 2f;
                }
                killedVoice(no);
                // Only a hit by the player marks nowMurder here, and zombie mode clears it again.
                if (no2 == this.playerNo)
                {
                    Main.chcc[no2].nowMurder = true;
                    if (main.isZombie)
                    {
                        clearMurderNo(no2);
                    }
                }
                emotion -= 30f;
                // Reputation loss is a quarter of the final damage, with a floor of 2. For
                // example, 26 damage gives 6.5, while 4 damage gives 1, raised to 2.
                float repLoss = damage / 4f;
                if (repLoss < 2f)
                {
                    repLoss = 2f;
                }
                if ((no2 >= 0) && (Main.chcc[no2].type <= 5))
                {
                    setReputation2(no, no2, -repLoss);
                }
                // hp above 0 and no more than damage means this hit is lethal. hp is set to 0
                // directly rather than reduced. hp at or below 0 cannot reach here, since that
                // case took the down branch.
                if ((hp > 0) && (hp <= damage))
                {
                    hp = 0;
                    pointText("Killed", Color.red);
                    // Only 5–10% of money moves as loot. For example, money 200 and loot 14.6
                    // leave 185 (185.4 truncated), and an attacker gains 14.
                    float loot = money * UnityEngine.Random.Range(0.05f, 0.1f);
                    money = (int) (money - loot);
                    if (no2 >= 0)
                    {
                        Main.chcc[no2].money += (int) loot;
                    }
                    kill(forward, attackpower, 0f);
                    if (no2 >= 0)
                    {
                        Main.chcc[no2].emotion += 10f;
                    }
                    // When the victim is the player, Player() is called before the game-over flag
                    // is set and GameOver0 runs.
                    if (no == this.playerNo)
                    {
                        this.Player();
                        Main.isGameOver = true;
                        GameOver0();
                    }
                    if ((type >= 1) && (type <= 5))
                    {
                        Main.teacherKillCount++;
                    }
                    // humanKillerCount counts only kills by the player while zombie mode is off.
                    if (!main.isZombie && (no2 == this.playerNo))
                    {
                        Main.humanKillerCount++;
                    }
                }
                else
                {
                    hp -= damage;
                    if (sleep)
                    {
                        restoreRagDoll(no, true, true);
                        sleep = false;
                    }
                    // Zero damage, as forced earlier when caniOS is false, shows no hp text, but
                    // the target still reacts.
                    if (damage > 0)
                    {
                        pointText("-" + damage + "hp", Color.red);
                    }
                    if (anim)
                    {
                        anim.SetTrigger("damage");
                    }
                    if (no2 >= 0)
                    {
                        Main.chcc[no2].emotion += 3f;
                    }
                    if (Main.English)
                    {
                        showTalkText("Ouch!");
                    }
                    else
                    {
                        showTalkText("痛い");
                    }
                    // These types, plus type 0 with sex 1, plus clubNo 100 or 110, switch to state
                    // 4 against the attacker. The running routine coroutine is stopped first so it
                    // cannot overwrite the new state. Nothing is redone if this character is
                    // already in state 4 on the same attacker.
                    if (((type >= 1) && (type <= 5)) || ((((type == 0x2e) || (type == 0x30)) || ((type == 0) && (sex == 1))) || ((clubNo == 100) || (clubNo == 110))))
                    {
                        if ((murderNo != no2) || (state != 4))
                        {
                            if (routine != null)
                            {
                                base.StopCoroutine(routine);
                            }
                            routine = null;
                            state = 4;
                            murderNo = no2;
                            newGoal();
                        }
                    }
                    else if (((type >= 40) && (type < 0x2d)) || (type == 0x2f))
                    {
                        if (state != 2)
                        {
                            state = 2;
                            newGoal();
                        }
                    }
                    else if (type == 0x2d)
                    {
                        // Type 0x2d retargets itself on the attacker in the same way. When there
                        // is an indexed attacker, it also shows a request in the talk text and in
                        // character 2's message box, then pulls in every other type 0x2d
                        // character.
                        if ((((no2 >= 0) && (murderNo != no2)) || (state != 4)))
                        {
                            if (routine != null)
                            {
                                base.StopCoroutine(routine);
                            }
                            routine = null;
                            state = 4;
                            murderNo = no2;
                            newGoal();
                        }
                        if (no2 >= 0)
                        {
                            if (Main.English)
                            {
                                showTalkText("Send reinforcements");
                                Main.chcc[2].showMessage("Sakura(#" + no + "):Send reinforcements");
                            }
                            else
                            {
                                showTalkText("応援要請");
                                Main.chcc[2].showMessage("Sakura(#" + no + ")より応援要請");
                            }
                            // Skips itself, null slots, dead or exited characters and other types.
                            // The rest take state 4 against no2 unless they already hold it on the
                            // same attacker. Each gets reportNo set to this character,
                            // captureReason 0, its goal cleared with goalNo set to the attacker,
                            // and a fresh plan from newGoal.
                            for (int index = 0; index < Main.ch.Count; index++)
                            {
                                if ((((index == no) || (Main.chcc[index] == null)) || (Main.chcc[index].isDead || Main.chcc[index].isExit)) || (Main.chcc[index].type != 0x2d))
                                {
                                    continue;
                                }
                                if ((Main.chcc[index].murderNo != no2) || (Main.chcc[index].state != 4))
                                {
                                    if (Main.chcc[index].routine != null)
                                    {
                                        Main.chcc[index].StopCoroutine(Main.chcc[index].routine);
                                    }
                                    Main.chcc[index].routine = null;
                                    Main.chcc[index].reportNo = no;
                                    Main.chcc[index].murderNo = no2;
                                    Main.chcc[index].captureReason = 0;
                                    Main.chcc[index].state = 4;
                                    Main.chcc[index].goal = null;
                                    Main.chcc[index].goalNo = no2;
                                    Main.chcc[index].newGoal();
                                    if (Main.English)
                                    {
                                        Main.chcc[index].showTalkText("roger");
                                    }
                                    else
                                    {
                                        Main.chcc[index].showTalkText("了解");
                                    }
                                }
                            }
                        }
                    }
                    else if ((no2 >= 0) && (state != 1))
                    {
                        // Any other type with an indexed attacker goes to state 1 with murderNo
                        // set to that attacker, after its routine coroutine is stopped.
                        if (routine != null)
                        {
                            base.StopCoroutine(routine);
                        }
                        routine = null;
                        murderNo = no2;
                        state = 1;
                        newGoal();
                    }
                    else if ((state != 1) && (state != 2))
                    {
                        // With no indexed attacker, the target goes to state 2 unless it is
                        // already in state 1 or 2.
                        state = 2;
                        newGoal();
                    }
                }
            }
        }

        /// <summary>
        /// A variant of getDamage2 with no caniOS checks. Body-part multipliers are applied before
        /// the type split, so bodies of type 50 and above get them too. No reputation changes here.
        /// The attacker gains money only as dropped coins, and only when it is attacker 2.
        /// Main.chcc[no2] and anim are used with no guard in the kill and survive paths, so no2
        /// needs to be a valid index there.
        /// </summary>
        public void getDamage2b(int no2, string parts, Vector3 pos, Vector3 forward, float attackpower, float damage)
        {
            if (isExit)
            {
                return;
            }
            if (timer3 > 0)
            {
                return;
            }
            timer3 = 0.4f;
            damage *= 1.3f;
            if (Main.BloodOk)
            {
                playSound(main.se6);
                GameObject blood = Instantiate(this.ps, pos, Quaternion.identity);
                Destroy(blood, 3f);
            }
            // Unlike getDamage2, hp at or below 0 alone does not count as down here. Such a target
            // goes through the damage branches and is killed again.
            if (isDead || isRagDoll)
            {
                if (no2 == 2)
                {
                    Main.chcc[no2].emotion += 1f;
                }
                if (playerHipmaster.GetComponent<Rigidbody>())
                {
                    playerHipmaster.GetComponent<Rigidbody>().AddForce((forward * attackpower) + (Vector3.up * attackpower), ForceMode.Impulse);
                }
                if (playerTorso.GetComponent<Rigidbody>())
                {
                    playerTorso.GetComponent<Rigidbody>().AddForce((forward * attackpower) + (Vector3.up * attackpower), ForceMode.Impulse);
                }
            }
            else
            {
                // Same multipliers as getDamage2: damage 10 becomes 13, then 26 on a Head or Neck
                // hit, or 19.5 on the torso.
                if ((parts.IndexOf("Head") >= 0) || (parts.IndexOf("Neck") >= 0))
                {
                    damage *= 2f;
                }
                else if (((parts.IndexOf("Torso") >= 0) || (parts.IndexOf("Hips") >= 0)) || ((parts.IndexOf("Spine") >= 0) || (parts.IndexOf("HipMaster") >= 0)))
                {
                    damage *= 1.5f;
                    attackpower *= 2f;
                }
                if (type >= 50)
                {
                    playSound(main.se5);
                    // hp is reduced before the head check. A Head or Neck hit on a type 50 body
                    // therefore both subtracts the doubled damage and removes the head. The head
                    // is spawned one unit up, not two.
                    hp -= damage;
                    emotion -= 30f;
                    if ((type == 50) && existHead)
                    {
                        if ((parts.IndexOf("Head") >= 0) || (parts.IndexOf("Neck") >= 0))
                        {
                            existHead = false;
                            GameObject head = Instantiate(main.zomHead);
                            if (head != null)
                            {
                                head.name = head.name.Replace("(Clone)", string.Empty);
                            }
                            head.transform.position = base.transform.position + Vector3.up;
                            head.transform.rotation = base.transform.rotation;
                        }
                    }
                    if ((hp <= 0) || !existHead)
                    {
                        hp = 0;
                        if (no2 == this.playerNo)
                        {
                            Main.chcc[no2].zombieKillCount++;
                            main.env1.zombieKillerCount++;
                            if (main.env1.zombieKillerCount >= 10)
                            {
                                main.SetMissionComplete(7);
                            }
                            if (main.env1.zombieKillerCount >= 100)
                            {
                                main.SetMissionComplete(8);
                            }
                            if (main.env1.zombieKillerCount >= 200)
                            {
                                main.SetMissionComplete(9);
                            }
                            // The mission thresholds match getDamage2. No thank-you coroutine is
                            // started in this variant.
                            main.SetMissionComplete(6);
                        }
                        if ((no2 != this.playerNo) && (type == 0))
                        {
                            main.SetMissionComplete(10);
                        }
                        // Loot is 10–20% of money, doubled for type 0x36. It only becomes dropped
                        // coins for attacker 2; the victim's money is never reduced here.
                        if ((type == 50) || (type == 0x36))
                        {
                            float loot = money * UnityEngine.Random.Range(0.1f, 0.2f);
                            if (type == 0x36)
                            {
                                loot *= 2f;
                            }
                            if (no2 == 2)
                            {
                                main.dropCoin(loot, base.transform.position);
                            }
                        }
                        pointText("Killed", Color.red);
                        kill(forward, attackpower, 0f);
                        Main.chcc[no2].emotion += 10f;
                        if (no == this.playerNo)
                        {
                            Main.isGameOver = true;
                            GameOver0();
                        }
                    }
                    else
                    {
                        pointText(string.Concat("-", damage, "hp"), Color.red);
                        if (!isCrouch)
                        {
                            anim.SetTrigger("damage");
                        }
                        Main.chcc[no2].emotion += 3f;
                        isCrouch = true;
                        anim.SetBool("ZomCrawl", true);
                        anim.SetBool("ZomWalk", false);
                    }
                }
                else
                {
                    // Characters below type 50 die once hp reaches 0 or less after the
                    // subtraction. They give no loot and lose no reputation, and a survivor always
                    // moves to state 2.
                    killedVoice(no);
                    hp -= damage;
                    emotion -= 30f;
                    if (hp <= 0)
                    {
                        hp = 0;
                        pointText("Killed", Color.red);
                        kill(forward, attackpower, 0f);
                        Main.chcc[no2].emotion += 10f;
                        if (no == this.playerNo)
                        {
                            Main.isGameOver = true;
                            GameOver0();
                        }
                        if ((type >= 1) && (type <= 5))
                        {
                            Main.teacherKillCount++;
                        }
                        if (!main.isZombie && (no2 == this.playerNo))
                        {
                            Main.humanKillerCount++;
                        }
                    }
                    else
                    {
                        if (sleep)
                        {
                            restoreRagDoll(no, true, true);
                            sleep = false;
                        }
                        pointText("-" + damage + "hp", Color.red);
                        anim.SetTrigger("damage");
                        Main.chcc[no2].emotion += 3f;
                        if (Main.English)
                        {
                            showTalkText("Ouch!");
                        }
                        else
                        {
                            showTalkText("痛い");
                        }
                        if (state != 2)
                        {
                            state = 2;
                            newGoal();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as getDamage2b with a 0.5 cooldown and an int attackpower. The differences are
        /// in the effects of a hit: a dead body of type 50 or above hands 90% of its money to the
        /// attacker, and a killed human hands over 10%. A survivor is always pulled out of the rag
        /// doll, and surviving humans pick a state by type with a reduced set of rules.
        /// </summary>
        public void getDamage3(int no2, string parts, Vector3 pos, Vector3 forward, int attackpower, float damage)
        {
            if (isExit)
            {
                return;
            }
            if (timer3 > 0)
            {
                return;
            }
            timer3 = 0.5f;
            damage *= 1.3f;
            if (Main.BloodOk)
            {
                playSound(main.se6);
                GameObject blood = Instantiate(this.ps, pos, Quaternion.identity);
                Destroy(blood, 3f);
            }
            if (isDead || isRagDoll)
            {
                if (no2 == 2)
                {
                    Main.chcc[no2].emotion += 1f;
                }
                if (playerHipmaster.GetComponent<Rigidbody>())
                {
                    playerHipmaster.GetComponent<Rigidbody>().AddForce((forward * attackpower) + (Vector3.up * attackpower), ForceMode.Impulse);
                }
                if (playerTorso.GetComponent<Rigidbody>())
                {
                    playerTorso.GetComponent<Rigidbody>().AddForce((forward * attackpower) + (Vector3.up * attackpower), ForceMode.Impulse);
                }
            }
            else
            {
                if ((parts.IndexOf("Head") >= 0) || (parts.IndexOf("Neck") >= 0))
                {
                    damage *= 2f;
                }
                else if (((parts.IndexOf("Torso") >= 0) || (parts.IndexOf("Hips") >= 0)) || ((parts.IndexOf("Spine") >= 0) || (parts.IndexOf("HipMaster") >= 0)))
                {
                    damage *= 1.5f;
                    // attackpower is an int here, so doubling stays whole: 5 becomes 10.
                    attackpower *= 2;
                }
                if (type >= 50)
                {
                    playSound(main.se5);
                    if ((type == 50) && existHead)
                    {
                        if ((parts.IndexOf("Head") >= 0) || (parts.IndexOf("Neck") >= 0))
                        {
                            existHead = false;
                            GameObject head = Instantiate(main.zomHead);
                            if (head != null)
                            {
                                head.name = head.name.Replace("(Clone)", string.Empty);
                            }
                            head.transform.position = base.transform.position + Vector3.up;
                            head.transform.rotation = base.transform.rotation;
                        }
                    }
                    hp -= damage;
                    emotion -= 30f;
                    if ((hp <= 0) || !existHead)
                    {
                        hp = 0;
                        // The victim keeps 10% of its money and the attacker gains 90%, each
                        // truncated. For example, money 15 gives the attacker 13 and leaves the
                        // victim 1, so one unit disappears.
                        Main.chcc[no2].money += (int) (money * 0.9f);
                        money = (int) (0.1f * money);
                        pointText("Killed", Color.red);
                        kill(forward, attackpower, 0f);
                        Main.chcc[no2].emotion += 10f;
                        if (no == this.playerNo)
                        {
                            Main.isGameOver = true;
                            GameOver0();
                        }
                        // Joy plays on any attacker that is not the player, not only on attacker
                        // 2.
                        if (no2 != this.playerNo)
                        {
                            Main.chcc[no2].anim.SetTrigger("Joy");
                        }
                    }
                    else
                    {
                        pointText(string.Concat("-", damage, "hp"), Color.red);
                        if (!isCrouch)
                        {
                            anim.SetTrigger("damage");
                        }
                        Main.chcc[no2].emotion += 3f;
                        isCrouch = true;
                        anim.SetBool("ZomCrawl", true);
                        anim.SetBool("ZomWalk", false);
                    }
                }
                else
                {
                    killedVoice(no);
                    hp -= damage;
                    emotion -= 30f;
                    float repLoss = damage / 4f;
                    if (repLoss < 2f)
                    {
                        repLoss = 2f;
                    }
                    // Reputation loss uses the same damage/4 rule with a floor of 2 as getDamage2,
                    // applied before the kill check.
                    if ((no2 >= 0) && (Main.chcc[no2].type <= 5))
                    {
                        setReputation2(no, no2, -repLoss);
                    }
                    if (hp <= 0)
                    {
                        hp = 0;
                        pointText("Killed", Color.red);
                        // When no2 is 70 or below, the attacker gains 10% of money; the victim
                        // keeps 90% either way. For example, money 50 gives 5 and leaves 45.
                        if (no2 <= 70)
                        {
                            Main.chcc[no2].money += (int) (money * 0.1f);
                        }
                        money = (int) (0.9f * money);
                        kill(forward, attackpower, 0f);
                        Main.chcc[no2].emotion += 10f;
                        if (no == this.playerNo)
                        {
                            Main.isGameOver = true;
                            GameOver0();
                        }
                    }
                    else
                    {
                        // restoreRagDoll is called on every surviving hit, whether or not the
                        // character was sleeping; sleep is only cleared afterwards.
                        restoreRagDoll(no, true, true);
                        if (sleep)
                        {
                            sleep = false;
                        }
                        pointText("-" + damage + "hp", Color.red);
                        anim.SetTrigger("damage");
                        Main.chcc[no2].emotion += 3f;
                        if (Main.English)
                        {
                            showTalkText("Ouch!");
                        }
                        else
                        {
                            showTalkText("痛い");
                        }
                        // Only type 0x30, type 0x2e, and type 0 with sex 1 switch to state 4 here.
                        // The switch happens whenever murderNo differs from the attacker, and the
                        // routine coroutine is not stopped first.
                        if (((type == 0x30) || (type == 0x2e)) || ((type == 0) && (sex == 1)))
                        {
                            if (murderNo != no2)
                            {
                                state = 4;
                                murderNo = no2;
                                newGoal();
                            }
                        }
                        else if (((type >= 40) && (type < 0x2d)) || (type == 0x2f))
                        {
                            if (state != 2)
                            {
                                state = 2;
                                newGoal();
                            }
                        }
                        else if (type == 0x2d)
                        {
                            // Type 0x2d stops its routine and retargets when murderNo differs. It
                            // always calls for help, even when already chasing this attacker. The
                            // loop below matches getDamage2, except that captureReason is left
                            // untouched.
                            if (murderNo != no2)
                            {
                                if (routine != null)
                                {
                                    base.StopCoroutine(routine);
                                }
                                routine = null;
                                state = 4;
                                murderNo = no2;
                                newGoal();
                            }
                            if (Main.English)
                            {
                                showTalkText("Send reinforcements");
                                Main.chcc[2].showMessage("Sakura(#" + no + "):Send reinforcements");
                            }
                            else
                            {
                                showTalkText("応援要請");
                                Main.chcc[2].showMessage("Sakura(#" + no + ")より応援要請");
                            }
                            for (int index = 0; index < Main.ch.Count; index++)
                            {
                                if ((((index == no) || (Main.chcc[index] == null)) || (Main.chcc[index].isDead || Main.chcc[index].isExit)) || (Main.chcc[index].type != 0x2d))
                                {
                                    continue;
                                }
                                if ((Main.chcc[index].murderNo != no2) || (Main.chcc[index].state != 4))
                                {
                                    if (Main.chcc[index].routine != null)
                                    {
                                        Main.chcc[index].StopCoroutine(Main.chcc[index].routine);
                                    }
                                    Main.chcc[index].routine = null;
                                    Main.chcc[index].reportNo = no;
                                    Main.chcc[index].murderNo = no2;
                                    Main.chcc[index].state = 4;
                                    Main.chcc[index].goal = null;
                                    Main.chcc[index].goalNo = no2;
                                    Main.chcc[index].newGoal();
                                    if (Main.English)
                                    {
                                        Main.chcc[index].showTalkText("roger");
                                    }
                                    else
                                    {
                                        Main.chcc[index].showTalkText("了解");
                                    }
                                }
                            }
                        }
                        else if (state != 1)
                        {
                            if (routine != null)
                            {
                                base.StopCoroutine(routine);
                            }
                            routine = null;
                            murderNo = no2;
                            state = 1;
                            newGoal();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The simplest hit: characters that are down are ignored, and the cooldown is only 0.2.
        /// There are no multipliers, no blood and no reaction when the target survives; only hp
        /// drops. On death, loot becomes dropped coins for attacker 2 only, and the victim's money
        /// is unchanged.
        /// </summary>
        public void getDamage(int no2, string parts, Vector3 pos, Vector3 forward, int attackpower, float damage)
        {
            if (isExit)
            {
                return;
            }
            if (isDead || isRagDoll)
            {
                return;
            }
            if (timer3 > 0)
            {
                return;
            }
            timer3 = 0.2f;
            hp -= damage;
            if (hp <= 0)
            {
                if ((type == 50) || (type == 0x36))
                {
                    float loot = money * UnityEngine.Random.Range(0.1f, 0.2f);
                    if (type == 0x36)
                    {
                        loot *= 2f;
                    }
                    if (no2 == 2)
                    {
                        main.dropCoin(loot, base.transform.position);
                    }
                }
                killedVoice(no);
                hp = 0;
                kill(forward, attackpower, 0f);
                if (no == this.playerNo)
                {
                    Main.isGameOver = true;
                    GameOver0();
                }
                if ((type >= 1) && (type <= 5))
                {
                    Main.teacherKillCount++;
                }
            }
        }

        /// <summary>
        /// For each live character whose murderNo is a valid index, clears murderNo when that
        /// target is of type 50 or above or is dead. The range check keeps -1 and stale numbers
        /// from indexing Main.chcc.
        /// </summary>
        private void updateMurderNo()
        {
            for (int i = 0; i < Main.ch.Count; i++)
            {
                if (((Main.chcc[i] != null) && (!Main.chcc[i].isDead && !Main.chcc[i].isExit)) && ((Main.chcc[i].murderNo >= 0) && (Main.chcc[i].murderNo < Main.ch.Count)))
                {
                    if ((Main.chcc[Main.chcc[i].murderNo].type >= 50) || Main.chcc[Main.chcc[i].murderNo].isDead)
                    {
                        Main.chcc[i].murderNo = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the attacker's murder and swing flags and walks every live character. Anyone with
        /// murderNo equal to no2 loses it. Anyone in state 4 or state 1 returns to state 0 and
        /// re-plans, even if it was chasing someone else.
        /// </summary>
        public void clearMurderNo(int no2)
        {
            Main.chcc[no2].nowMurder = false;
            Main.chcc[no2].nowSwing = false;
            for (int i = 0; i < Main.ch.Count; i++)
            {
                // A slot is skipped on a null Main.ch entry, but the dead and exited checks read
                // Main.chcc, so both lists are assumed to share indices.
                if ((Main.ch[i] == null) || Main.chcc[i].isDead || Main.chcc[i].isExit)
                {
                    continue;
                }
                if (Main.chcc[i].murderNo == no2)
                {
                    Main.chcc[i].murderNo = -1;
                }
                // The state 4 reset also clears freeze, goalNo and goal. This frees anyone held in
                // state 4, not only those tied to no2.
                if (Main.chcc[i].state == 4)
                {
                    Main.chcc[i].freeze = false;
                    Main.chcc[i].state = 0;
                    Main.chcc[i].murderNo = -1;
                    Main.chcc[i].goalNo = -1;
                    Main.chcc[i].goal = null;
                    Main.chcc[i].newGoal();
                }
                if (Main.chcc[i].state == 1)
                {
                    Main.chcc[i].state = 0;
                    Main.chcc[i].murderNo = -1;
                    Main.chcc[i].newGoal();
                }
            }
        }

        /// <summary>
        /// Spawns blood at the named bone, found by a deep search of this character's hierarchy,
        /// using the character's rotation. Nothing happens when blood is off or no bone has that
        /// name.
        /// </summary>
        private void splash(string parts)
        {
            if (Main.BloodOk)
            {
                GameObject bone = FindDeep(base.gameObject, parts);
                if (bone != null)
                {
                    GameObject blood = Instantiate(this.ps, bone.transform.position, base.transform.rotation);
                    Destroy(blood, 3f);
                }
            }
        }

        /// <summary>
        /// In zombie mode both flags are cleared instead of set. Otherwise nowMurder is raised, and
        /// resetMurderSwingFlag is scheduled by name one second later. Renaming that method would
        /// quietly stop the reset, because Invoke looks it up by string.
        /// </summary>
        public void setNowMurder()
        {
            if (main.isZombie)
            {
                this.nowMurder = this.nowSwing = false;
            }
            else
            {
                this.nowMurder = true;
                base.Invoke("resetMurderSwingFlag", 1f);
            }
        }

        /// <summary>
        /// Same rule as setNowMurder, but it raises nowSwing. Both share the one-second reset, so a
        /// later call schedules another Invoke.
        /// </summary>
        public void setNowSwing()
        {
            if (main.isZombie)
            {
                this.nowMurder = this.nowSwing = false;
            }
            else
            {
                this.nowSwing = true;
                base.Invoke("resetMurderSwingFlag", 1f);
            }
        }

        /// <summary>
        /// Drops any held item named bag, bag2 or bag3 from either slot. It unparents the item,
        /// turns physics back on so it falls, then clears the slot and sets its isItemHave index to
        /// -1. Each check re-tests for null, so a slot already emptied by an earlier check is
        /// skipped.
        /// </summary>
        private void dropBag()
        {
            if ((holdItem != null) && (holdItem.name == "bag"))
            {
                holdItem.transform.parent = null;
                holdItem.GetComponent<Rigidbody>().isKinematic = false;
                holdItem = null;
                isItemHave = -1;
            }
            if ((holdItem2 != null) && (holdItem2.name == "bag"))
            {
                holdItem2.transform.parent = null;
                holdItem2.GetComponent<Rigidbody>().isKinematic = false;
                holdItem2 = null;
                isItemHave2 = -1;
            }
            if ((holdItem != null) && (holdItem.name == "bag2"))
            {
                holdItem.transform.parent = null;
                holdItem.GetComponent<Rigidbody>().isKinematic = false;
                holdItem = null;
                isItemHave = -1;
            }
            if ((holdItem2 != null) && (holdItem2.name == "bag2"))
            {
                holdItem2.transform.parent = null;
                holdItem2.GetComponent<Rigidbody>().isKinematic = false;
                holdItem2 = null;
                isItemHave2 = -1;
            }
            if ((holdItem != null) && (holdItem.name == "bag3"))
            {
                holdItem.transform.parent = null;
                holdItem.GetComponent<Rigidbody>().isKinematic = false;
                holdItem = null;
                isItemHave = -1;
            }
            if ((holdItem2 != null) && (holdItem2.name == "bag3"))
            {
                holdItem2.transform.parent = null;
                holdItem2.GetComponent<Rigidbody>().isKinematic = false;
                holdItem2 = null;
                isItemHave2 = -1;
            }
        }

        /// <summary>
        /// Walks to a Transform, reading its position again on each attempt so a moving target is
        /// followed. Each attempt clears the goal and the sitting or crouching flags and
        /// animations, builds a path, and waits a frame at a time. isGoal2 starts another attempt,
        /// while isGoal ends the loop and snaps to the exact position and rotation. If neither flag
        /// is ever set, it waits forever.
        /// </summary>
        private IEnumerator move(Transform pos)
        {
            while (true)
            {
                goalNo = -1;
                goal = null;
                goalPos = pos.position;
                calcPath();
                isGoal = isGoal2 = false;
                isSitdown = false;
                isCrouch = false;
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                anim.SetBool("Crouch", false);
                while (!isGoal && !isGoal2)
                {
                    yield return null;
                }
                if (isGoal)
                {
                    break;
                }
            }
            base.transform.position = pos.position;
            base.transform.rotation = pos.rotation;
        }

        /// <summary>
        /// Same retry loop as the Transform overload, but with a fixed position and a fixed final
        /// rotation.
        /// </summary>
        private IEnumerator move(Vector3 pos, Quaternion rot)
        {
            while (true)
            {
                goalNo = -1;
                goal = null;
                goalPos = pos;
                calcPath();
                isGoal = isGoal2 = false;
                isSitdown = false;
                isCrouch = false;
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                anim.SetBool("Crouch", false);
                while (!isGoal && !isGoal2)
                {
                    yield return null;
                }
                if (isGoal)
                {
                    break;
                }
            }
            base.transform.position = pos;
            base.transform.rotation = rot;
        }
        
        /// <summary>
        /// Waits one frame, then picks a walking speed of 2.5–4 and announces the trip. The target
        /// is way point 13 plus a random offset of x in [-3,3] and z in [-3,0]. Yielding the move
        /// iterator runs it to completion before going on. Both waits are divided by Main.speed4,
        /// so a value of 2 halves them: 1–5 seconds idle, then 10–20 seconds in Pose7. At the end,
        /// newGoalTanomu and state 0 hand the character back to normal planning.
        /// </summary>
        private IEnumerator stateShrine()
        {
            yield return null;
            speed = UnityEngine.Random.Range(2.5f, 4f);
            if (Main.English)
            {
                showTalkText("I'll go to\n the shrine");
            }
            else
            {
                showTalkText("神社に行きます");
            }
            Vector3 pos = new Vector3(UnityEngine.Random.Range(-3f, 3f), 0f, UnityEngine.Random.Range(-3f, 0f));
            yield return move(main2.wayPoints[13].transform.position + pos, Quaternion.identity);
            personalSpace();
            showTalkText(string.Empty);
            base.transform.rotation = Quaternion.identity;
            anim.SetFloat("speed", 0f);
            anim.CrossFade("idle", 0f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f) / Main.speed4);
            anim.CrossFade("Pose7", 0f);
            yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 20f) / Main.speed4);
            anim.CrossFade("idle", 0f);
            newGoalTanomu = true;
            state = 0;
        }
    }
}
