/*
 * Runs a character's timed actions as Unity coroutines: eating or drinking the held item, the loop
 * that picks and runs a behaviour routine from the integer state, a hit-then-death sequence, and
 * swapping the body model for a headless one with a loose head. eventSystem is the hub. Each pass
 * clears what the last behaviour left behind, such as cafe seats, barber and clothes claims,
 * parenting and the pitcher role. It then picks a speed and a state coroutine, waits for that
 * coroutine to end, and loops again only if newGoalTanomu was set meanwhile. The eating routines
 * share isStateEat, itemWindow and PanelImage with the item menu and apply the same clamped stat
 * changes. Items named ZomOyaji_head and Pumpkin get special outcomes.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Eats the held food directly, without going through the item menu. The stat changes are
        /// hungry minus 50 floored at 0, power plus 30 capped at 100, and hp plus 30 capped at
        /// hpMax. For example, hungry 30 with power 85 ends as hungry 0 and power 100. Unlike
        /// stateEat it gives no emotion, and it removes the item with Destroy instead of
        /// itemDelete.
        /// </summary>
        public IEnumerator eatFood()
        {
            // With nothing in hand the coroutine ends before any flag or stat is touched.
            if (holdItem == null)
            {
                yield break;
            }

            // Only items that isFoods accepts are eaten; anything else ends the routine silently.
            if (!isFoods(holdItem))
            {
                yield break;
            }

            // Update starts this every 0.4 s while hunger is 80 or more; isStateEat lets one start eat the food.
            isStateEat = true;
            yield return new WaitForSeconds(1);
            isStateEat = false;
            // The item is checked again after the one-second pause because it can be released or
            // destroyed during it; the holdItem.name reads below would otherwise fail.
            if (holdItem == null)
            {
                yield break;
            }

            // The animation, sound and stat changes all happen at once, while the item is still in
            // hand; it is only removed after the waits below.
            anim.SetTrigger("Eat2");
            EatOrDrinkSound();

            // The text always says 50, even when less than 50 hunger was left and the value is
            // floored at 0.
            pointText("-50hungry", Color.white);
            hungry -= 50;
            if (hungry < 0)
            {
                hungry = 0;
            }

            power += 30;
            if (power > 100)
            {
                power = 100;
            }

            hp += 30;
            if (hp > hpMax)
            {
                hp = hpMax;
            }

            // The spoken reaction depends only on the item name, and Main.English picks the
            // English or the Japanese line, as with every talk text in this file.
            if (holdItem.name == "ZomOyaji_head")
            {
                if (Main.English)
                {
                    showTalkText("not delicious");
                }
                else
                {
                    showTalkText("まずい");
                }
            }
            else
            {
                if (Main.English)
                {
                    showTalkText("delicious");
                }
                else
                {
                    showTalkText("うまい");
                }
            }

            // The zombie outcome needs type below 50 and a living character. A ZomOyaji_head eaten
            // by anyone else skips this branch and falls through to the ordinary two-second
            // removal at the end.
            if (holdItem.name == "ZomOyaji_head" && type < 50 && !isDead)
            {
                // The head stays in hand for four seconds before it is destroyed. Then the
                // APPREHENDED pose is held for five seconds before the conversion.
                yield return new WaitForSeconds(4);

                Destroy(holdItem);

                anim.SetBool("APPREHENDED", true);
                yield return new WaitForSeconds(5);
                anim.SetBool("APPREHENDED", false);

                // murderNo is reset to -1 before makeZombie(no) converts this same character.
                murderNo = -1;

                makeZombie(no);

                // Ends here so the final Destroy below never runs on the already destroyed head.
                yield break;
            }

            // The pumpkin outcome has no type or isDead check. After five seconds the item goes,
            // the stomachache line shows, and five seconds later the character is killed facing
            // forward.
            if (holdItem.name == "Pumpkin")
            {
                yield return new WaitForSeconds(5);

                Destroy(holdItem);

                if (Main.English)
                {
                    showTalkText("stomachache");
                }
                else
                {
                    showTalkText("お腹が痛い");
                }

                yield return new WaitForSeconds(5);

                anim.SetBool("APPREHENDED", true);
                kill(transform.forward, 10, 0);

                // Only the character whose no equals playerNo ends the game; Main.isGameOver is
                // set before GameOver0 is called.
                if (no == playerNo)
                {
                    Main.isGameOver = true;
                    GameOver0();
                }

                yield break;
            }

            // Ordinary food stays in hand for two more seconds so the Eat2 animation can play, and
            // is then destroyed.
            yield return new WaitForSeconds(2);
            Destroy(holdItem);
        }

        /// <summary>
        /// Runs the behaviour loop for this character. Each pass resets leftovers and can return
        /// early. It chooses speed and routine from state and may rewrite state for the end of
        /// class, changing clothes or going to the gate. Then it starts the routine and waits for
        /// it. newGoalTanomu is cleared just before each start, so something must set it to true
        /// while the routine runs to request another pass; otherwise the loop ends after one
        /// routine.
        /// </summary>
        IEnumerator eventSystem() // キャラ移動
        {
            // tempItem is removed once, before the loop, not on every pass.
            if (tempItem != null) // アイテム消す
            {
                Destroy(tempItem);
            }

            // With MiniGameMode 1 or more, a character listed in any of the four trumpGame.member
            // slots (indices 0 to 3) does not start moving at all.
            if (main.MiniGameMode >= 1) // トランプ中
            {
                for (int i = 0; i <= 3; i++)
                {
                    if (main.trumpGame.member[i] == no)
                    {
                        yield break;
                    }
                }
            }

            // Iced or rocked characters never enter the loop.
            if (isIced || isRocked)
            {
                yield break;
            }

            while (true)
            {
                // Each pass starts from idle. For type 0 Sanity is cleared first, and the
                // zero-length CrossFade snaps the animator to idle at once.
                if (anim && type == 0)
                {
                    anim.SetBool("Sanity", false);
                }
                if (anim)
                {
                    anim.CrossFade("idle", 0.0f);
                }

                wait = false;

                // Cafe order, state and target are reset for this character at the start of every
                // pass.
                cafeOrder = string.Empty;
                cafeState = 0;
                cafeTargeted = -1;

                // Frees every cafe chair whose holder has cafeState 0, looked up as
                // Main.chcc[reserveNo]. This character's cafeState was just set to 0, so any chair
                // it reserved is freed here too, together with stale reservations of other
                // characters.
                for (int i = 0; i < main.CafeChair.Length; i++)
                {
                    chair cc = main.CafeChair[i].GetComponent<chair>();
                    if (cc && cc.reserveNo != -1 && Main.chcc[cc.reserveNo].cafeState == 0)
                    {
                        cc.reserveNo = -1;
                    }
                }

                // The last chair is released explicitly when its reserveNo still names this
                // character.
                if (lastSittingChair != null && lastSittingChair.reserveNo == no)
                {
                    lastSittingChair.reserveNo = -1;
                }

                // main.clothes holds a character number. It is released unless this character
                // still holds ClothTicket or ClothUndoTicket. For example, with no 3, main.clothes
                // 3 and an empty hand, it becomes -1; the barber check below works the same way
                // with the hair tickets.
                if (main.clothes == no && (holdItem == null || (holdItem.name != "ClothTicket" && holdItem.name != "ClothUndoTicket")))
                {
                    main.clothes = -1;
                }

                if (main.barber == no && (holdItem == null || (holdItem.name != "HairTicket" && holdItem.name != "HairUndoTicket")))
                {
                    main.barber = -1;
                }

                // Characters of type 50 or above keep looping only in states 22 and 36, the two
                // zombie routines. The check runs on every pass, so any other state ends their
                // loop.
                if (type >= 50 && state != 22 && state != 36)
                {
                    yield break;
                }

                // Dead or exited characters stop here, before the freeze wait, so they never wait
                // frames for nothing.
                if (isDead || isExit)
                {
                    yield break;
                }

                // Waits frame by frame while frozen. The state is read only after freeze clears,
                // so a state change made during the freeze is the one dispatched.
                while (freeze)
                {
                    yield return null;
                }

                // The smile, tear and warning images left by the previous behaviour are hidden.
                if (SmileImage)
                {
                    SmileImage.enabled = false;
                }

                if (NamidaImage)
                {
                    NamidaImage.enabled = false;
                }

                if (WarnImage)
                {
                    WarnImage.enabled = false;
                }

                // The stored routine is stopped and cleared. A state that matches no case below
                // then leaves routine null and reaches the fallback near the end.
                if (routine != null)
                {
                    StopCoroutine(routine);
                }
                routine = null;

                // Detaches from any parent. The ski block repeats the unparenting, but its real
                // effect is clearing isSki.
                transform.parent = null;

                if (isSki)
                {
                    transform.parent = null;
                    isSki = false;
                }

                // When the player rides something, isMobile and mobileNo are reset. If lover is 0
                // or above, Main.ch[lover] is unparented and Main.chcc[lover] is unfrozen with
                // SitDown cleared, so the partner is released as well.
                if (no == playerNo && isMobile)
                {
                    transform.parent = null;
                    isMobile = false;
                    mobileNo = -1;

                    if (lover >= 0)
                    {
                        Main.ch[lover].transform.parent = null;
                        Main.chcc[lover].freeze = false;
                        Main.chcc[lover].anim.SetBool("SitDown", false);
                    }
                }

                // Main.chcc[2].isStraddle holds a character number; when it names this character,
                // this character is unparented and the field is set back to -1.
                if (Main.chcc[2].isStraddle == no)
                {
                    transform.parent = null;
                    Main.chcc[2].isStraddle = -1;
                    wait = false;
                }

                // The pitcher role is kept only in state 51, which dispatches to stateBaseBallClub
                // below; in every other state it is released.
                if (main.pitcherNo == no && state != 51)
                {
                    anim.SetBool("Pitcher", false);
                    main.pitcherNo = -1;
                }

                // goalBias is zeroed each pass. For the listed states, up to 100 tries of
                // getEscapePos(1.5f) look for an offset longer than 0.7. If none is found, the
                // last try's offset stays, short as it may be.
                goalBias = Vector3.zero;
                if (state == 20 || state == 21 || state == 45 || state == 43 || state == 46 || state == 44 || state == 9 || state == 10 || state == 23 || state == 25 || state == 29 || state == 4 || state == 18 || state == 38 || state == 31 || state == 37)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        goalBias = getEscapePos(1.5f) - transform.position;
                        if (goalBias.magnitude > 0.7f)
                        {
                            break;
                        }
                    }
                }

                // In state 0, when a goal number is set but its goal object is null, the same
                // search runs with getEscapePos(1) and a 0.3 threshold.
                if (state == 0 && goalNo >= 0 && goal == null)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        goalBias = getEscapePos(1) - transform.position;
                        if (goalBias.magnitude > 0.3f)
                        {
                            break;
                        }
                    }
                }

                // Any ongoing conversation is ended before a new routine is chosen.
                if (isCommunicate)
                {
                    stopTalkingEachOther();
                }

                // Speed defaults to 1.0 and the state cases below override it. The chosen routine
                // is stored in routine but not started until the end of the pass.
                speed = 1.0f;
                if (state == 49)
                {
                    routine = stateInBox();
                }

                if (state == 11 && type == 0)
                {
                    speed = 4f;
                }

                if (state == 11 && type == 1)
                {
                    speed = 4.2f;
                }

                // Random.Range(1, 3.6f) resolves to the float overload because the int 1 converts
                // to float, so the speed is any value from 1 to 3.6.
                if (state == 16)
                {
                    speed = Random.Range(1, 3.6f);
                }

                if (state == 26)
                {
                    speed = Random.Range(0.7f, 1.8f);
                }

                if (state == 18)
                {
                    speed = 2;
                }

                if (state == 37)
                {
                    speed = 3;
                }

                if (state == 3)
                {
                    speed = 4f;
                }

                // State 4 runs at 4, except for type 45, which moves at 1.5.
                if (state == 4 && type != 45)
                {
                    speed = 4;
                }

                if (state == 4 && type == 45)
                {
                    speed = 1.5f;
                }

                if (state == 1)
                {
                    speed = 3.5f;
                }

                if (state == 2)
                {
                    speed = 3.5f;
                }

                if (state == 20)
                {
                    speed = 2.5f;
                }

                if (state == 21)
                {
                    speed = 2.5f;
                }

                if (state == 5)
                {
                    speed = 3.5f;
                }

                if (state == 7)
                {
                    speed = Random.Range(1, 1.8f);
                }

                if (state == 8)
                {
                    speed = Random.Range(1, 1.8f);
                }

                if (state == 0)
                {
                    speed = Random.Range(0.6f, 1.4f);
                }

                if (state == 38)
                {
                    speed = 1.8f;
                }

                if (state == 39)
                {
                    speed = 2.5f;
                }

                if (state == 40)
                {
                    speed = 3;
                }

                // Type 50 and above gets 0.7 whatever the state, because this override comes after
                // every state case.
                if (type >= 50)
                {
                    speed = 0.7f;
                }

                // The random factor, the sex factor and crouching multiply the base. For example,
                // state 1 gives 3.5, times 1.0 gives 3.5, sex 1 gives 3.85, and crouching gives
                // 1.925. Without crouching, sex 1 in state 1 ranges from 3.465 to 4.62.
                speed *= Random.Range(0.9f, 1.2f);

                if (sex == 1)
                {
                    speed *= 1.1f;
                }

                if (isCrouch)
                {
                    speed *= 0.5f;
                }

                // Each state value appears in at most one of these dispatch cases. States 14, 15,
                // 8 and -1 are handled further down, and state 5 may be replaced by the taikuNo
                // check.
                if (state == 54)
                {
                    routine = stateBarber();
                }

                if (state == 55)
                {
                    routine = stateClothes();
                }

                if (state == 37)
                {
                    routine = stateMensToilet();
                }

                if (state == 38)
                {
                    routine = stateLibrary();
                }

                if (state == 39)
                {
                    routine = stateCouncil();
                }

                if (state == 40)
                {
                    routine = stateSea();
                }

                if (state == 30)
                {
                    routine = stateAllSchoolMeetings();
                }

                if (state == 31)
                {
                    routine = statePhysicalMeasure();
                }

                if (state == 12)
                {
                    routine = stateGotoSchool();
                }

                // States 11, 16, 13, 18, 26, 3, 4, 21 and 20 call calcPath() right after their
                // routine is chosen, before it starts.
                if (state == 11)
                {
                    routine = stateGotoClassRoom();
                    calcPath();
                }

                if (state == 0)
                {
                    routine = stateFreeTime();
                }

                if (state == 7)
                {
                    routine = stateGotoGate();
                }

                if (state == 16)
                {
                    routine = stateGotoShop();
                    calcPath();
                }

                if (state == 13)
                {
                    routine = stateAfterSchool();
                    calcPath();
                }

                if (state == 18)
                {
                    routine = stateGotoToilet();
                    calcPath();
                }

                if (state == 26)
                {
                    routine = stateGotoShop2();
                    calcPath();
                }

                if (state == 1) // エスケープ
                {
                    routine = stateEscape();
                }

                if (state == 2)
                {
                    routine = stateEscape2();
                }

                if (state == 3)
                {
                    routine = stateGotoAccident();
                    calcPath();
                }

                if (state == 4) // 捕獲
                {
                    routine = stateGotoCapture();
                    calcPath();
                }

                if (state == 5)
                {
                    routine = stateLocker();
                }

                if (state == 6)
                {
                    routine = stateLocker2();
                }

                if (state == 9)
                {
                    routine = stateTennisClub();
                }

                if (state == 10)
                {
                    routine = stateSwimmingClub();
                }

                if (state == 23)
                {
                    routine = stateGameClub();
                }

                if (state == 25)
                {
                    routine = statekarateClub();
                }

                if (state == 29)
                {
                    routine = stateBaskeClub();
                }

                if (state == 45)
                {
                    routine = stateCookingClub();
                }

                if (state == 43)
                {
                    routine = stateMusicClub();
                }

                if (state == 46)
                {
                    routine = stateGardeningClub();
                }

                if (state == 44)
                {
                    routine = stateSoccerClub();
                }

                if (state == 51)
                {
                    routine = stateBaseBallClub();
                }

                if (state == 21) // 電話
                {
                    routine = stateCall();
                    calcPath();
                }

                if (state == 20) // フォロー
                {
                    routine = stateFollowMe();
                    calcPath();
                }

                if (state == 22) // ゾンビ
                {
                    routine = stateZombie();
                }

                if (state == 36)
                {
                    routine = stateZombie2();
                }

                if (state == 24) // 帰宅
                {
                    routine = stateHome();
                }

                if (state == 32)
                {
                    routine = stateHome2();
                }

                if (state == 28)
                {
                    routine = stateAttack();
                }

                if (state == 34) // カフェ
                {
                    routine = stateCafe();
                }

                if (state == 35)
                {
                    routine = stateCafeMaid();
                }

                if (state == 41) // 不良
                {
                    routine = stateBad();
                }

                if (state == 42)
                {
                    routine = stateReimu();
                }

                if (state == 47) // 地下室
                {
                    routine = stateBasement();
                }

                if (state == 48)
                {
                    routine = stateCatchBall();
                }

                if (state == 50)
                {
                    routine = stateCleanSchool();
                }

                if (state == 52) // 神社
                {
                    routine = stateShrine();
                }

                if (state == 53)
                {
                    routine = stateSadouClub();
                }

                // States 14 and 15 end a lesson. Type 1 speaks a line. Type 0 gains 5 inteli only
                // within 2 units of its own desk, found with getMyDesk(no). State 14 then goes
                // straight to free time.
                if (Main.English)
                {
                    if (state == 14) // 授業終了
                    {
                        if (type == 1)
                        {
                            showTalkText("I'll finish\n my lecture.");
                        }
                        if (type == 0)
                        {
                            if (Vector3.Distance(transform.position, getMyDesk(no).transform.position) <= 2)
                            {
                                showTalkText("We've finished.");
                                pointText("+5 inteligence", Color.white);
                                inteli += 5;
                            }
                        }
                        state = 0;
                        routine = stateFreeTime();
                    }

                    // State 15 gets no routine here. A type 0 character near its desk pauses for 2
                    // to 5 seconds divided by Main.speed4 (3 seconds at speed4 2 is 1.5), and the
                    // club choice below then sets the routine.
                    if (state == 15)
                    {
                        if (type == 1)
                        {
                            showTalkText("That's enough for today.");
                        }
                        if (type == 0)
                        {
                            if (Vector3.Distance(transform.position, getMyDesk(no).transform.position) <= 2)
                            {
                                showTalkText("We've finished at last.");
                                pointText("+5 inteligence", Color.white);
                                inteli += 5;
                                yield return new WaitForSeconds(Random.Range(2f, 5f) / Main.speed4);
                            }
                        }
                    }
                }
                else
                {
                    if (state == 14) // 授業終了
                    {
                        if (type == 1)
                        {
                            showTalkText("今日はここまで");
                        }
                        if (type == 0)
                        {
                            if (Vector3.Distance(transform.position, getMyDesk(no).transform.position) <= 2)
                            {
                                showTalkText("終わったあ");
                                pointText("+5 inteligence", Color.white);
                                inteli += 5;
                            }
                        }
                        state = 0;
                        routine = stateFreeTime();
                    }

                    if (state == 15)
                    {
                        if (type == 1)
                        {
                            showTalkText("本日の授業はここまで");
                        }
                        if (type == 0)
                        {
                            if (Vector3.Distance(transform.position, getMyDesk(no).transform.position) <= 2)
                            {
                                showTalkText("全部終わったあ！");
                                pointText("+5 inteligence", Color.white);
                                inteli += 5;
                                yield return new WaitForSeconds(Random.Range(2f, 5f) / Main.speed4);
                            }
                        }
                    }
                }

                // After the last lesson, the club and the current outfit decide what comes next.
                // With the outfit that club needs, the character goes straight to its routine;
                // with another outfit, it goes to state 5 to change. Clubs 3, 6, 7 and 8 need no
                // outfit, and any other clubNo gives free time.
                if (state == 15)
                {
                    // For sex 1 the required cosNo is 2 for tennis, karate, basketball and soccer
                    // and 1 for swimming. For example, clubNo 4 with cosNo 2 gives state 25, while
                    // clubNo 4 with cosNo 0 gives state 5.
                    if (sex == 1)
                    {
                        if (clubNo == 1 && cosNo == 2)
                        {
                            state = 9;
                            routine = stateTennisClub();
                        }
                        else if (clubNo == 2 && cosNo == 1)
                        {
                            state = 10;
                            routine = stateSwimmingClub();
                        }
                        else if (clubNo == 3)
                        {
                            state = 23;
                            routine = stateGameClub();
                        }
                        else if (clubNo == 4 && cosNo == 2)
                        {
                            state = 25;
                            routine = statekarateClub();
                        }
                        else if (clubNo == 5 && cosNo == 2)
                        {
                            state = 29;
                            routine = stateBaskeClub();
                        }
                        else if (clubNo == 6)
                        {
                            state = 46;
                            routine = stateGardeningClub();
                        }
                        else if (clubNo == 7)
                        {
                            state = 43;
                            routine = stateMusicClub();
                        }
                        else if (clubNo == 8)
                        {
                            state = 45;
                            routine = stateCookingClub();
                        }
                        else if (clubNo == 9 && cosNo == 2)
                        {
                            state = 44;
                            routine = stateSoccerClub();
                        }
                        else if (clubNo == 1 && cosNo != 2)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 2 && cosNo != 1)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 4 && cosNo != 2)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 5 && cosNo != 2)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 9 && cosNo != 2)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else
                        {
                            state = 0;
                            routine = stateFreeTime();
                        }
                    }
                    else
                    {
                        // For the other sex the required cosNo is 5 for tennis, basketball and
                        // soccer, 3 for swimming and 11 for karate.
                        if (clubNo == 1 && cosNo != 5) // 着替える
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 1 && cosNo == 5)
                        {
                            state = 9;
                            routine = stateTennisClub();
                        }
                        else if (clubNo == 2 && cosNo != 3)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 2 && cosNo == 3)
                        {
                            state = 10;
                            routine = stateSwimmingClub();
                        }
                        else if (clubNo == 3)
                        {
                            state = 23;
                            routine = stateGameClub();
                        }
                        else if (clubNo == 4 && cosNo != 11)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 4 && cosNo == 11)
                        {
                            state = 25;
                            routine = statekarateClub();
                        }
                        else if (clubNo == 5 && cosNo != 5)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 5 && cosNo == 5)
                        {
                            state = 29;
                            routine = stateBaskeClub();
                        }
                        else if (clubNo == 6)
                        {
                            state = 46;
                            routine = stateGardeningClub();
                        }
                        else if (clubNo == 7)
                        {
                            state = 43;
                            routine = stateMusicClub();
                        }
                        else if (clubNo == 8)
                        {
                            state = 45;
                            routine = stateCookingClub();
                        }
                        else if (clubNo == 9 && cosNo != 5)
                        {
                            state = 5;
                            routine = stateLocker();
                        }
                        else if (clubNo == 9 && cosNo == 5)
                        {
                            state = 44;
                            routine = stateSoccerClub();
                        }
                        else
                        // 帰る部
                        {
                            state = 0;
                            routine = stateFreeTime();
                        }
                    }
                }

                // State 5 with a nonzero taikuNo skips the locker when the outfit for taikuNo is
                // already worn and jumps to that routine; this also catches state 5 just chosen by
                // the club switch. For example, a non-sex-1 character with taikuNo 2 and cosNo 3
                // goes to state 10. With no match, including taikuNo 3, which has no case,
                // stateLocker stays selected.
                if (state == 5 && taikuNo != 0)
                {
                    if (sex == 1)
                    {
                        if (taikuNo == 1 && cosNo == 2)
                        {
                            state = 9;
                            routine = stateTennisClub();
                        }
                        else if (taikuNo == 2 && cosNo == 1)
                        {
                            state = 10;
                            routine = stateSwimmingClub();
                        }
                        else if (taikuNo == 4 && cosNo == 2)
                        {
                            state = 25;
                            routine = statekarateClub();
                        }
                        else if (taikuNo == 5 && cosNo == 2)
                        {
                            state = 29;
                            routine = stateBaskeClub();
                        }
                        else if (taikuNo == 6)
                        {
                            state = 46;
                            routine = stateGardeningClub();
                        }
                        else if (taikuNo == 7)
                        {
                            state = 43;
                            routine = stateMusicClub();
                        }
                        else if (taikuNo == 8)
                        {
                            state = 45;
                            routine = stateCookingClub();
                        }
                        else if (taikuNo == 9 && cosNo == 2)
                        {
                            state = 44;
                            routine = stateSoccerClub();
                        }
                    }
                    else
                    {
                        if (taikuNo == 1 && cosNo == 5)
                        {
                            state = 9;
                            routine = stateTennisClub();
                        }
                        else if (taikuNo == 2 && cosNo == 3)
                        {
                            state = 10;
                            routine = stateSwimmingClub();
                        }
                        else if (taikuNo == 4 && cosNo == 11)
                        {
                            state = 25;
                            routine = statekarateClub();
                        }
                        else if (taikuNo == 5 && cosNo == 5)
                        {
                            state = 29;
                            routine = stateBaskeClub();
                        }
                        else if (taikuNo == 6)
                        {
                            state = 46;
                            routine = stateGardeningClub();
                        }
                        else if (taikuNo == 7)
                        {
                            state = 43;
                            routine = stateMusicClub();
                        }
                        else if (taikuNo == 8)
                        {
                            state = 45;
                            routine = stateCookingClub();
                        }
                        else if (taikuNo == 9 && cosNo == 5)
                        {
                            state = 44;
                            routine = stateSoccerClub();
                        }
                    }
                }

                // State 8 sends a type 0 character who is not in uniform to state 6 to change
                // first; everyone else heads for the gate with stateGotoGate2.
                if (state == 8)
                {
                    if (type == 0 && !isUniform(no))
                    {
                        state = 6;
                        routine = stateLocker2();
                    }
                    else
                    {
                        routine = stateGotoGate2();
                    }
                }

                // A state of -1 is logged and turned into free time.
                if (state == -1)
                {
                    Debug.Log("state is -1 error");
                    state = 0;
                    routine = stateFreeTime();
                }

                // The flag is cleared right before the routine starts, so only a request made
                // during this pass's routine repeats the loop.
                newGoalTanomu = false;
                // No case matched. The state is logged as st, and type below 50 falls back to free
                // time under the same repeat rule; type 50 and above ends the loop. The speed
                // already chosen for the unmatched state is kept.
                if (routine == null)
                {
                    Debug.Log("#" + no + " state" + (st)state + " clubNo=" + clubNo + "type=" + type + " no=" + no);
                    if (type < 50)
                    {
                        routine = stateFreeTime();
                        yield return StartCoroutine(routine);
                        if (!newGoalTanomu)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // Yielding the Coroutine that StartCoroutine returns suspends this loop until the
                // routine has finished.
                yield return StartCoroutine(routine);

                if (!newGoalTanomu)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Menu-driven eating. It plays Eat, then the sound after 2 seconds, then waits 4 more and
        /// checks the item again. Unlike eatFood it adds 10 emotion, which this code never caps,
        /// and removes the item with itemDelete. Every path out resets isStateEat and closes the
        /// item window and panel before any later wait.
        /// </summary>
        IEnumerator stateEat()
        {
            // On a non-food item the flag, the item window and the panel are reset, so the menu
            // closes even though nothing was eaten.
            if (!isFoods(holdItem))
            {
                isStateEat = false;
                itemWindow = false;
                PanelImage.enabled = false;
                yield break;
            }

            isStateEat = true;

            anim.SetTrigger("Eat");
            yield return new WaitForSeconds(2);
            EatOrDrinkSound();
            yield return new WaitForSeconds(4);

            // The item may have changed or gone during the six seconds of animation, so the stats
            // are applied only if it is still food.
            if (!isFoods(holdItem))
            {
                isStateEat = false;
                itemWindow = false;
                PanelImage.enabled = false;
                yield break;
            }

            // The name is copied first, so the special-item checks below do not read holdItem
            // after itemDelete.
            string foodName = holdItem.name;
            itemDelete();
            isStateEat = false;

            itemWindow = false;
            PanelImage.enabled = false;

            hungry -= 50;
            if (hungry < 0)
            {
                hungry = 0;
            }
            pointText("-50hungry", Color.white);
            emotion += 10;
            pointText("+10emotion", Color.yellow);
            power += 30;
            if (power > 100)
            {
                power = 100;
            }
            hp += 30;
            if (hp > hpMax)
            {
                hp = hpMax;
            }

            if (foodName == "ZomOyaji_head")
            {
                if (Main.English)
                {
                    showTalkText("not delicious");
                }
                else
                {
                    showTalkText("まずい");
                }
            }
            else
            {
                if (Main.English)
                {
                    showTalkText("delicious");
                }
                else
                {
                    showTalkText("うまい");
                }
            }

            // Same zombie rule as eatFood, but the head was already deleted, so only the
            // five-second APPREHENDED pose precedes makeZombie.
            if (foodName == "ZomOyaji_head" && type < 50 && !isDead)
            {
                yield return new WaitForSeconds(4);

                anim.SetBool("APPREHENDED", true);
                yield return new WaitForSeconds(5);
                anim.SetBool("APPREHENDED", false);

                murderNo = -1;

                makeZombie(no);

                yield break;
            }

            // The pumpkin kill comes after 4 plus 2.5 seconds, sooner than in eatFood, and without
            // the APPREHENDED pose.
            if (foodName == "Pumpkin")
            {
                yield return new WaitForSeconds(4);

                if (Main.English)
                {
                    showTalkText("stomachache");
                }
                else
                {
                    showTalkText("お腹が痛い");
                }

                yield return new WaitForSeconds(2.5f);

                kill(transform.forward, 10, 0);

                if (no == playerNo)
                {
                    Main.isGameOver = true;
                    GameOver0();
                }

                yield break;
            }
        }

        /// <summary>
        /// Eats the food carried on a held tray. The tray's food object is put in the right hand
        /// for the Eat animation. After six seconds the stats are applied only if an object named
        /// "tray" is still held, and then the food and the held item are removed. No special items
        /// exist on this path, and the flag and panel are reset whether or not eating happened.
        /// </summary>
        IEnumerator stateEat2()
        {
            isStateEat = true;

            tray myTray = holdItem.GetComponent<tray>();
            // When the held item has no tray component, the routine stops and resets the flag,
            // window and panel.
            if (myTray == null)
            {
                isStateEat = false;
                itemWindow = false;
                PanelImage.enabled = false;
                yield break;
            }

            itemEquipRightHand(myTray.food);

            anim.SetTrigger("Eat");
            yield return new WaitForSeconds(2);
            EatOrDrinkSound();
            yield return new WaitForSeconds(4);

            // The check matches by name, so any held object named tray counts, and the stats are
            // skipped if the item was swapped during the animation.
            if (holdItem && holdItem.name == "tray")
            {
                hungry -= 50;
                if (hungry < 0)
                {
                    hungry = 0;
                }
                pointText("-50hungry", Color.white);
                emotion += 10;
                pointText("+10emotion", Color.yellow);
                power += 30;
                if (power > 100)
                {
                    power = 100;
                }
                hp += 30;
                if (hp > hpMax)
                {
                    hp = hpMax;
                }

                if (Main.English)
                {
                    showTalkText("delicious");
                }
                else
                {
                    showTalkText("うまい");
                }

                Destroy(myTray.food);
                itemDelete();
            }
            isStateEat = false;

            itemWindow = false;
            PanelImage.enabled = false;
        }
        /// <summary>
        /// Drinking follows stateEat's pattern with isDrink and the se23 sound. It adds 20 urine
        /// with no cap here, takes 30 hungry floored at 0, and adds 20 power capped at 100 and 20
        /// hp capped at hpMax. For example, urine 90 becomes 110 and power 95 becomes 100.
        /// </summary>
        IEnumerator stateDrink()
        {
            if (!isDrink(holdItem))
            {
                isStateEat = false;
                itemWindow = false;
                PanelImage.enabled = false;
                yield break;
            }

            isStateEat = true;

            anim.SetTrigger("Eat");
            yield return new WaitForSeconds(2);
            playSound(main.se23);
            yield return new WaitForSeconds(4);

            // The item is checked again after the animation; if it is no longer a drink, the menu
            // state is reset and nothing is applied.
            if (!isDrink(holdItem))
            {
                itemWindow = false;
                PanelImage.enabled = false;
                isStateEat = false;
                yield break;
            }

            urine += 20;
            hungry -= 30;
            if (hungry < 0)
            {
                hungry = 0;
            }
            pointText("-30hungry", Color.white);
            power += 20;
            if (power > 100)
            {
                power = 100;
            }
            hp += 20;
            if (hp > hpMax)
            {
                hp = hpMax;
            }

            if (Main.English)
            {
                showTalkText("delicious");
            }
            else
            {
                showTalkText("うまい");
            }

            itemDelete();
            isStateEat = false;

            itemWindow = false;
            PanelImage.enabled = false;
        }
        /// <summary>
        /// Freezes the character and plays the damage animation. It waits each frame while isAnime
        /// reports damage, then calls splash for the given part and kills the character forward
        /// with 0.5 as the third argument, where the eating deaths pass 0.
        /// </summary>
        IEnumerator damageMotion(string parts)
        {
            freeze = true;
            anim.SetTrigger("damage");
            while (isAnime("damage"))
            {
                yield return null;
            }
            splash(parts);
            kill(transform.forward, 10, 0.5f);
        }
        /// <summary>
        /// Replaces the body model with the headless ZomOyaji_nohead prefab loaded from Resources
        /// and drops a separate head object. The 0.1-second pauses separate the steps across
        /// frames, because Unity's Destroy takes effect only at the end of the frame. Order
        /// matters: mecanim is reassigned before setupNPC(no, false) runs, so the setup works on
        /// the new model.
        /// </summary>
        IEnumerator makeHeadAndNoHead()
        {
            Destroy(mecanim);

            yield return new WaitForSeconds(0.1f);
            // The new model is parented to this character, its "(Clone)" suffix is removed so its
            // name matches the prefab, and its local position and rotation are zeroed to line up
            // with the body.
            GameObject Mecanim2 = Instantiate((GameObject)Resources.Load("Yandere/ZomOyaji_nohead"), Vector3.zero, Quaternion.identity, transform);
            Mecanim2.name = Mecanim2.name.Replace("(Clone)", string.Empty);
            Mecanim2.transform.localPosition = Vector3.zero;
            Mecanim2.transform.localRotation = Quaternion.identity;
            mecanim = Mecanim2.gameObject;

            yield return new WaitForSeconds(0.1f);
            setupNPC(no, false);

            yield return new WaitForSeconds(0.1f);
            // The head copy from main.zomHead also loses its "(Clone)" suffix, and is placed 2
            // units above the character with the same rotation.
            GameObject head = Instantiate(main.zomHead);
            if (head != null)
            {
                head.name = head.name.Replace("(Clone)", string.Empty);
            }
            head.transform.position = transform.position + Vector3.up * 2;
            head.transform.rotation = transform.rotation;
        }
    }
}
