/*
 * Drives a character through the school day and evening as Unity coroutines. Each trip uses the
 * same handshake: set goal or goalPos, call calcPath, clear isGoal and isGoal2, then yield frame
 * by frame until a flag is raised outside these methods, retrying on isGoal2. A type 1 character
 * reaching the "Teacher" spot sets Main.startStudy for its class. Type 0 characters on chairs poll
 * that flag to stand, greet and sit again, sharing each chair through chair.reserveNo. After
 * school the character walks home, then moves to state 24 or 32 or exits, while the home
 * coroutines loop without end over random spots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace Yandere {
public partial class Character : MonoBehaviour {

    /////// <summary>
    /// 登校時に校舎に入ったら教室に向かう
    /// </summary>
    /// <returns></returns>
    private IEnumerator stateGotoClassRoom() {
        stackPoint = 0;
        // type 4 skips the classroom and returns to state 0 at once.
        if (type == 4) {
            state = 0;
            newGoalTanomu = true;
            yield break;
        }
        // type 3 (and type 5 below) stays in this loop, which has no exit, wandering between
        // getFreeTimeGoal targets. It never reaches the classroom code, and the coroutine runs
        // until stopped from outside.
        if (type == 3) {
            while (true) {
                getFreeTimeGoal();
                calcPath();
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2) {
                    yield return null;
                }
                if (isGoal2) {
                    yield return new WaitForSeconds(3f / Main.speed4 + 1f);
                } else {
                    // A goal whose name contains "Chair" snaps the character onto it and sits for
                    // 2 + 5 / Main.speed4 s, followed by the same wait again. At speed4 1 that is
                    // 14 s on a chair and 7 s elsewhere. SitDown stays set until the next round
                    // clears it.
                    if (goal && goal.name.IndexOf("Chair") >= 0) {
                        transform.position = goal.transform.position;
                        transform.rotation = goal.transform.rotation;
                        anim.SetBool("SitDown", true);
                        isSitdown = true;
                        yield return new WaitForSeconds(2f + 5f / Main.speed4);
                    }
                    yield return new WaitForSeconds(2f + 5f / Main.speed4);
                }
            }
        }
        if (type == 5) {
            while (true) {
                getFreeTimeGoal();
                calcPath();
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2) {
                    yield return null;
                }
                if (isGoal2) {
                    yield return new WaitForSeconds(3f / Main.speed4 + 1f);
                } else {
                    if (goal && goal.name.IndexOf("Chair") >= 0) {
                        transform.position = goal.transform.position;
                        transform.rotation = goal.transform.rotation;
                        anim.SetBool("SitDown", true);
                        isSitdown = true;
                        yield return new WaitForSeconds(2f + 5f / Main.speed4);
                    }
                    yield return new WaitForSeconds(2f + 5f / Main.speed4);
                }
            }
        }
        if (type <= 1 || type == 5) {
            if (Main.English) {
                showTalkText("My class starts soon.");
            } else {
                showTalkText("授業が始まる");
            }
        }
        anim.SetBool("SitDown", false);
        anim.SetBool("SitDown2", false);
        // calcPath uses the goal already set before this coroutine started; this method never
        // picks one. Each isGoal2 stop waits 3 / Main.speed4 + 1 s and retries.
        while (true) {
            calcPath();
            isGoal = isGoal2 = false;
            while (!isGoal && !isGoal2) {
                yield return null;
            }
            if (isGoal) {
                break;
            } else {
                yield return new WaitForSeconds(3f / Main.speed4 + 1f);
            }


        }
        showTalkText(string.Empty);
        if (goal) {
            transform.rotation = goal.transform.rotation;
        }
        // Teacher branch: the goal name must be exactly "Teacher". Only a teacher arriving while
        // its class flag in Main.startStudy is still false starts the lesson. The flag is indexed
        // by getMyClassNo(no) - 1, so class 1 is index 0.
        if (type == 1 && goal && isGoal && goal.name == "Teacher") {
            if (!Main.startStudy[getMyClassNo(no) - 1]) {
                if (Main.English) {
                    showTalkText("Let's start\n the class");
                } else {
                    showTalkText("授業を始めます");
                }
                if (ob2) {
                    ob2.SetActive(true);
                }
                Main.startStudy[getMyClassNo(no) - 1] = true;
                //授業中に教室にキーちゃんがいた場合、キーちゃんはプレイヤーに挨拶する
                if (getMyClassNo(no) == 1) {
                    float dis = Vector3.Distance(Main.ch[2].transform.position, getMyDesk(2).transform.position);
                    if (dis <= 2f) {
                        Main.chcc[2].anim.SetTrigger("Greet");
                        if (Main.English) {
                            Main.chcc[2].showTalkText("Yes,please.");
                        } else {
                            Main.chcc[2].showTalkText("お願いします");
                        }
                    }
                }//授業中にキーちゃんが挨拶する



                yield return new WaitForSeconds(2f + 3f / Main.speed4);
                // Lesson loop with no exit. It turns 180 degrees and steps 0.4 forward, then later
                // steps back and turns again. Undoing both moves in reverse order returns the
                // teacher to its start point each cycle. Random.Range(7, 15) is an integer from 7
                // to 14, divided by Main.speed4.
                while (true) {
                    transform.Rotate(Vector3.up * 180f);
                    transform.position += transform.forward * 0.4f;
                    anim.SetBool("BlackBoard", true);
                    if (UnityEngine.Random.Range(0, 10000) < 5000) {
                        if (Main.English) {
                            showTalkText("....");
                        } else {
                            showTalkText("....");
                        }
                    } else {
                        // One index drawn from teach.Length is used for both teach and teachJ, so
                        // teachJ needs at least as many entries as teach.
                        int teachNo = UnityEngine.Random.Range(0, teach.Length);
                        if (Main.English) {
                            showTalkText(teach[teachNo]);
                        } else {
                            showTalkText(teachJ[teachNo]);
                        }
                    }
                    yield return new WaitForSeconds(2f + UnityEngine.Random.Range(7, 15) / Main.speed4);
                    anim.SetBool("BlackBoard", false);
                    transform.position -= transform.forward * 0.4f;
                    transform.Rotate(Vector3.up * 180f);
                    if (Main.English) {
                        showTalkText("Do you understand?");
                    } else {
                        showTalkText("わかりましたか？");
                    }
                    yield return new WaitForSeconds(2f + UnityEngine.Random.Range(7, 15) / Main.speed4);
                }
            }
        }
        if (type == 0 && goal && isGoal && goal.name.IndexOf("Chair") >= 0) {
            //holdItemAritteba hazusu			
            if (type == 0 && holdItem2 != null && holdItem2.name == "bag") {//version 1.4 Item版親子関係　座ったらカバンを定位置に戻す
                // Each bag model gets its own fixed local pose under myDesk. Matching is by exact
                // object name, so any other name stays in holdItem2.
                holdItem2.transform.SetParent(myDesk.transform);
                holdItem2.transform.localPosition = new Vector3(0.39f, 0.055f, 0.0018f);
                holdItem2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                holdItem2 = null;
                isItemHave2 = -1;

            }
            if (type == 0 && holdItem2 != null && holdItem2.name == "bag2") {//version 1.4 Item版親子関係　座ったらカバンを定位置に戻す
                holdItem2.transform.SetParent(myDesk.transform);
                holdItem2.transform.localPosition = new Vector3(0.3168f, 0.2237f, 0.004f);
                holdItem2.transform.localRotation = Quaternion.Euler(new Vector3(-86.1f, 92.26f, -90.85f));
                holdItem2 = null;
                isItemHave2 = -1;
            }
            if (type == 0 && holdItem2 != null && holdItem2.name == "bag3") {//version 1.4 Item版親子関係　座ったらカバンを定位置に戻す
                holdItem2.transform.SetParent(myDesk.transform);
                holdItem2.transform.localPosition = new Vector3(0.368f, 0.379f, 0.004f);
                holdItem2.transform.localRotation = Quaternion.Euler(new Vector3(-86.1f, 92.26f, -90.85f));
                holdItem2 = null;
                isItemHave2 = -1;
            }
            // The chair component is read from the root of the goal object. reserveNo -1 means
            // free; any other value is the no of the character holding it.
            lastSittingChair = goal.transform.root.GetComponent<chair>();
            if (lastSittingChair != null) {
                // On a free chair, the character reserves it and sits with SitDown 70% of the
                // time, SitDown2 otherwise, snapped 0.05 above the chair root. It then runs
                // stateGetItemFromDesk as a nested coroutine and waits for it to finish.
                if (lastSittingChair.reserveNo == -1) {
                    lastSittingChair.reserveNo = no;
                    if (UnityEngine.Random.Range(0, 10000) < 7000) {
                        anim.SetBool("SitDown", true);
                    } else {
                        anim.SetBool("SitDown2", true);
                    }
                    isSitdown = true;
                    transform.position = goal.transform.root.transform.position + Vector3.up * 0.05f;
                    transform.rotation = goal.transform.root.transform.rotation;
                    NormalFace();
                    yield return stateGetItemFromDesk();
                } else {
                    // On an occupied chair, the character does not sit. It complains, with the
                    // Japanese wording varying by lover and sex, and turns to the occupant.
                    personalSpace();
                    if (Main.English) {
                        showTalkText("EXCUSE ME!!");
                    } else {
                        if (lover == playerNo) {//付き合っている女子の席だったら
                            showTalkText("やあ");
                        } else if (sex == 0) {
                            showTalkText("どいてよ");
                        } else {
                            showTalkText("どけよ");
                        }
                    }
                    LookAtNow(lastSittingChair.reserveNo);
                }
            }
            // Polls every frame until the teacher of this class sets the flag. If the flag is
            // already set, the greeting below is skipped.
            if (!Main.startStudy[getMyClassNo(no) - 1]) {//授業開始フラグが届くまで待つ。
                while (!Main.startStudy[getMyClassNo(no) - 1]) {
                    yield return null;
                }
                transform.rotation = goal.transform.rotation;
                int no2 = GetNearestTeacher();//一番近い先生を探す
                if (no2 != -1) {
                    this.LookAtTarget(no2);
                    // The reservation is released only if this character holds it, so the chair
                    // reads as free while it stands to greet. Trace: a character turned away
                    // earlier finds reserveNo owned by the occupant and leaves it alone. It later
                    // waits in the else branch until the chair is freed.
                    if (lastSittingChair != null && lastSittingChair.reserveNo == no) {
                        lastSittingChair.reserveNo = -1;
                    }
                    anim.SetBool("SitDown", false);
                    anim.SetBool("SitDown2", false);
                    while (isAnime("SitDown")) {
                        yield return null;
                    }
                    LookAtNow(no2);
                    anim.SetTrigger("Greet");
                    if (Main.English) {
                        showTalkText("Yes,please.");
                    } else {
                        showTalkText("お願いします");
                    }
                    if (ob1) {
                        ob1.SetActive(true);
                    }
                    while (isAnime("Greet")) {
                        yield return null;
                    }
                    // If the chair is still free after the greeting, it is reclaimed at once
                    // (SitDown 60%, SitDown2 40%). Otherwise the else branch waits until reserveNo
                    // returns to -1. Without a chair component, the wait is skipped and the
                    // character sits without reserving.
                    if (lastSittingChair != null && lastSittingChair.reserveNo == -1) {
                        if (UnityEngine.Random.Range(0, 10000) < 6000) {
                            anim.SetBool("SitDown", true);
                        } else {
                            anim.SetBool("SitDown2", true);
                        }
                        isSitdown = true;
                        transform.rotation = goal.transform.root.transform.rotation;
                        transform.position = goal.transform.root.transform.position;
                        lastSittingChair.reserveNo = this.no;
                    } else {
                        while (lastSittingChair != null && lastSittingChair.reserveNo != -1) {
                            yield return null;
                        }
                        if (UnityEngine.Random.Range(0, 10000) < 6000) {
                            anim.SetBool("SitDown", true);
                        } else {
                            anim.SetBool("SitDown2", true);
                        }
                        isSitdown = true;
                        transform.rotation = goal.transform.root.transform.rotation;
                        transform.position = goal.transform.root.transform.position;
                        if (lastSittingChair != null) {
                            lastSittingChair.reserveNo = this.no;
                        }
                    }
                }

            }
        }
        yield return new WaitForSeconds(3f / Main.speed4);
        showTalkText(string.Empty);
    }

    /// <summary>
    /// Runs while seated. If the desk component holds an item, the character stands, drops any
    /// holdItem and takes the desk item into its right hand. It clears desk0.item so the item is
    /// taken once, sends an evaluation to playerNo, waits 5 s and sits back down. A missing myDesk
    /// or an empty desk returns at once.
    /// </summary>
    private IEnumerator stateGetItemFromDesk() {
        if (myDesk == null) {
            yield break;
        }
        desk desk0 = myDesk.GetComponent<desk>();
        if (desk0 != null && desk0.item != null) {
            yield return new WaitForSeconds(1f);
            if (Main.English) {
                showTalkText("Is there something\nin my desk?");
            } else {
                showTalkText("机になにか入ってる？");
            }
            yield return new WaitForSeconds(2f);
            if (holdItem != null) {
                ItemDrop();
            }
            holdItem = desk0.item;
            itemEquipRightHand(holdItem);
            desk0.item = null;
            anim.SetBool("SitDown", false);
            anim.SetBool("SitDown2", false);
            while (isAnime("SitDown")) {
                yield return null;
            }
            anim.SetTrigger("Greet2");
            LookAtNow(playerNo);
            if (holdItem.name == "choco") {
                if (Main.English) {
                    showTalkText(getLname(playerNo) + "\nchoco!\nThanks!");
                } else {
                    showTalkText(getLname(playerNo) + "\nチョコ\nありがとう！");
                }
                // Integer Random.Range(20, 50) gives 20..49. Chocolate doubles it to an even value
                // from 40 to 98; other items send 20..49.
                float eval = UnityEngine.Random.Range(20, 50) * 2;
                sendEval0(playerNo, eval);
                wow(true);
            } else {
                if (Main.English) {
                    showTalkText(getLname(playerNo) + "\nThanks!");
                } else {
                    showTalkText(getLname(playerNo) + "\nありがとう！");
                }
                float eval = UnityEngine.Random.Range(20, 50);
                sendEval0(playerNo, eval);
                // A TimeBomb or BigTimeBomb taken from the desk gets its trigger set as soon as it
                // is picked up.
                if (holdItem.name == "TimeBomb" || holdItem.name == "BigTimeBomb") {
                    holdItem.GetComponent<TimeBomb>().trigger = true;
                }
            }
            LookAtNow(playerNo);
            yield return new WaitForSeconds(5f);
            anim.SetBool("SitDown", true);
            isSitdown = true;
            // Reuses goal, so this relies on goal still being the chair chosen in
            // stateGotoClassRoom.
            transform.position = goal.transform.root.transform.position + Vector3.up * 0.05f;
            transform.rotation = goal.transform.root.transform.rotation;

        }
    }

    /// <summary>
    /// 授業終了後、家にかえる
    /// </summary>
    /// <returns></returns>
    private IEnumerator stateAfterSchool() {
        // After school, type 40 and above return straight to state 0. Otherwise urine is reset,
        // emotion rises by 10 and the nearest character gets a goodbye. The character then walks
        // home under state 13, drops its bag, and changes costume if sex is 0. Characters with no
        // 8 and up are hidden and marked isExit; the rest move to state 24 (no 0..3) or 32.
        if (type >= 40) {
            newGoalTanomu = true;
            state = 0;
            yield break;
        }
        stackPoint = 0;
        urine = 0f;
        emotion += 10f;
        int no2 = GetNearest();
        if (no2 != -1) {
            LookAtNow(no2);
            if (Main.English) {
                showTalkText("Good bye");
            } else {
                showTalkText("さようなら");
            }
            anim.SetTrigger("Greet2");
            while (isAnime("Greet2")) {
                yield return null;
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f) / Main.speed4);
        }
        // Home target by no: 0, 1 and 3 use main.points entries, 2 uses home, and 4..7 use their
        // OneRoom home found by name. 8..27 use main.myHome[no - 8] when it is set. Anyone else
        // picks /WayPoint/Spawn or Spawn2 with even odds.
        state = 13;
        if (this.no == 0) {
            goal = main.points[9];
        } else if (this.no == 1) {
            goal = main.points[11];
        } else if (this.no == 2) {
            goal = home;
        } else if (this.no == 3) {
            goal = main.points[16];
        } else if (this.no <= 7) {
            // The lookup tries the M, L and R room names in that order and keeps the first one
            // found.
            GameObject ob = GameObject.Find("/OneRooms/OneRoomM" + this.no.ToString());	//単身の奴
            if (ob == null) { ob = GameObject.Find("/OneRooms/OneRoomL" + this.no.ToString()); }	//両親と住んでいて左側にいる奴
            if (ob == null) { ob = GameObject.Find("/OneRooms/OneRoomR" + this.no.ToString()); }	//両親と住んでいて右側にいる奴
            OneRoom or = ob.GetComponent<OneRoom>();
            goal = or.home;
        } else if (this.no >= 8 && this.no <= 27 && main.myHome[this.no - 8] != null) {
            goal = null;
            // The target is 1 unit along the home's forward and 4 units against its right, at
            // ground level. Example: no 10 uses myHome[2]; at the origin, with forward +z and
            // right +x, the goal is (-4, 0, 1).
            goalPos = main.myHome[this.no - 8].position + main.myHome[this.no - 8].forward - main.myHome[this.no - 8].right * 4f;
            goalPos.y = 0f;
        } else if (UnityEngine.Random.Range(0, 10000) < 5000) {
            goal = GameObject.Find("/WayPoint/Spawn");
        } else {
            goal = GameObject.Find("/WayPoint/Spawn2");
        }
        while (true) {
            goalNo = -1;
            calcPath();
            anim.SetBool("SitDown", false);
            anim.SetBool("SitDown2", false);
            while (isAnime("SitDown")) {
                yield return null;
            }
            isGoal = isGoal2 = false;
            while (!isGoal && !isGoal2) {
                // Distance is checked against goalPos every frame, so within 10 units the "home
                // soon" text is reissued each frame until arrival.
                float dis = Vector3.Distance(transform.position, goalPos);
                if (dis < 10f) {
                    if (Main.English) {
                        showTalkText("my home soon");
                    } else {
                        showTalkText("もうすぐ家だ");
                    }
                }
                yield return null;
            }
            if (isGoal) { break; } else {
                yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f) / Main.speed4);
            }

        }
        if (Main.English) {
            showTalkText("I'm home.");
        } else {
            showTalkText("ただいま");
        }
        if (type == 0 && holdItem2 != null && holdItem2.name == "bag") {//version 1.4 Item版親子関係　落下
            // Each bag is detached and its Rigidbody made non-kinematic, so physics lets it drop
            // where the character stands.
            holdItem2.transform.parent = null;
            holdItem2.GetComponent<Rigidbody>().isKinematic = false;
            holdItem2 = null;
            isItemHave2 = -1;
        }
        if (type == 0 && holdItem2 != null && holdItem2.name == "bag2") {//version 1.4 Item版親子関係　落下
            holdItem2.transform.parent = null;
            holdItem2.GetComponent<Rigidbody>().isKinematic = false;
            holdItem2 = null;
            isItemHave2 = -1;
        }
        if (type == 0 && holdItem2 != null && holdItem2.name == "bag3") {//version 1.4 Item版親子関係　落下
            holdItem2.transform.parent = null;
            holdItem2.GetComponent<Rigidbody>().isKinematic = false;
            holdItem2 = null;
            isItemHave2 = -1;
        }
        if (sex == 0) {
            main.costumeEyeChange(no, 6, eyeColor, 0);
            if (Main.English) {
                showTalkText("I change to the pajamas");
            } else {
                showTalkText("パジャマにチェンジ");
            }
            yield return new WaitForSeconds(10f / Main.speed4);
        }
        // Characters with no 8 and up leave the scene: isExit is set and the skin, hair, glasses
        // and Baloon visuals are switched off. State is not changed, so the coroutine simply ends.
        if (no >= 8) {
            isExit = true;
            if (skinRender) {//レイヤー30の描画はきえるよ
                skinRender.enabled = false;
                if (myHair) { myHair.enabled = false; }
                if (myHair2) { myHair2.enabled = false; }
                if (myHair3) { myHair3.enabled = false; }
                if (myMegane) { myMegane.enabled = false; }
                if (Baloon.active) { Baloon.SetActive(false); }

            }
            yield break;
        }
        if (no <= 3) {
            state = 24;
        } else {
            state = 32;
        }
        newGoalTanomu = true;
        yield break;
    }

    /// <summary>
    /// Home loop for no below 8; characters with no 8 and up are hidden and return at once. Each
    /// round draws jc from 0..999 to choose a spot and walks there. It then sits on a sofa, sleeps
    /// on a bed or just waits, all timed by Main.speed4. The loop has no exit.
    /// </summary>
    private IEnumerator stateHome() {
        stackPoint = 0;
        if (no >= 8) {
            isExit = true;
            if (skinRender) {//レイヤー30の描画はきえるよ
                skinRender.enabled = false;
                if (myHair) { myHair.enabled = false; }
                if (myHair2) { myHair2.enabled = false; }
                if (myHair3) { myHair3.enabled = false; }
                if (myMegane) { myMegane.enabled = false; }
                if (Baloon.active) { Baloon.SetActive(false); }

            }
            yield break;
        }
        Vector3 pos0 = goalPos;
        if (no == 0) {
            pos0 = main.points[9].transform.position;
        } else if (no == 1) {
            pos0 = main.points[11].transform.position;
        } else if (no == 2) {
            pos0 = home.transform.position;
        } else if (no == 3) {
            pos0 = main.points[16].transform.position;
        }
        while (true) {
            showTalkText(string.Empty);
            // Odds per round: below 200 gives a per-character spot and below 300 a second
            // per-character spot. points[1], points[20] and points[21] follow at 10% each, and
            // otherwise getEscapePos gives a roam point. Only no 0..3 have per-character spots;
            // for others those two branches leave goal unchanged.
            int jc = UnityEngine.Random.Range(0, 1000);
            // When datetime is at least 22 * 3600 (79200) or below 6 * 3600 (21600), jc is forced
            // to 250, which takes the below-300 branch.
            if (main.datetime >= 22 * 3600f || main.datetime < 6 * 3600f) {
                jc = 250;
            }
            if (jc < 200) {
                anim.SetBool("Sleep", false);
                if (no == 0) {
                    goal = main.points[7];
                } else if (no == 1) {
                    goal = main.points[12];
                } else if (no == 2) {
                    goal = main.points[2];
                } else if (no == 3) {
                    goal = main.points[15];
                }
            } else if (jc < 300) {
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                if (no == 0) {
                    goal = main.points[6];
                } else if (no == 1) {
                    goal = main.points[13];
                } else if (no == 2) {
                    goal = main.points[3];
                } else if (no == 3) {
                    goal = main.points[14];
                }
            } else if (jc < 400) {
                anim.SetBool("Sleep", false);
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                goal = main.points[1];
            } else if (jc < 500) {
                anim.SetBool("Sleep", false);
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                goal = main.points[20];
            } else if (jc < 600) {
                anim.SetBool("Sleep", false);
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                goal = main.points[21];
            } else {
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                anim.SetBool("Sleep", false);
                goal = null;
                goalPos = getEscapePos(transform.position, 4f);
            }
            // A character already in the Sleep animation whose goal contains "bed" skips the walk
            // and sleeps on for 20 to 30 s. The below-300 branch does not clear Sleep, so such a
            // sleeper keeps sleeping round after round while jc stays forced.
            if (isAnime("Sleep") && goal && goal.name.IndexOf("bed") >= 0) {
                yield return new WaitForSeconds(UnityEngine.Random.Range(20f, 30f) / Main.speed4);
                continue;
            }
            calcPath();
            isGoal = isGoal2 = false;
            while (!isGoal && !isGoal2) {
                yield return null;
            }
            // Arrival is matched on substrings of the goal name: "sofa" sits and "bed" sets Sleep.
            // An isGoal2 stop only waits 1 to 2 s.
            if (isGoal2) {
                yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f) / Main.speed4);
            } else if (goal && goal.name.IndexOf("sofa") >= 0) {
                transform.position = goal.transform.position;
                transform.rotation = goal.transform.rotation;
                anim.SetBool("SitDown", true);
                isSitdown = true;
                yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 20f) / Main.speed4);
            } else if (goal && goal.name.IndexOf("bed") >= 0) {
                transform.position = goal.transform.position;
                transform.rotation = goal.transform.rotation;
                anim.SetBool("Sleep", true);
                yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 20f) / Main.speed4);
            } else {
                yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 10f) / Main.speed4);
            }

        }
    }

    //生徒で、両親と住んでいる場合の専用
    private IEnumerator stateHome2() {
        stackPoint = 0;
        if (no >= 8) {
            isExit = true;
            if (skinRender) {//レイヤー30の描画はきえるよ
                skinRender.enabled = false;
                if (myHair) { myHair.enabled = false; }
                if (myHair2) { myHair2.enabled = false; }
                if (myHair3) { myHair3.enabled = false; }
                if (myMegane) { myMegane.enabled = false; }
                if (Baloon.active) { Baloon.SetActive(false); }
            }
            yield break;
        }
        GameObject ob = GameObject.Find("/OneRooms/OneRoomM" + no.ToString());	//単身の奴
        if (ob == null) { ob = GameObject.Find("/OneRooms/OneRoomL" + no.ToString()); }
        if (ob == null) { ob = GameObject.Find("/OneRooms/OneRoomR" + no.ToString()); }
        OneRoom or = ob.GetComponent<OneRoom>();
        GameObject home = or.home;
        GameObject bed = or.bed;
        GameObject chair = or.chair;
        while (true) {
            showTalkText(string.Empty);
            int jc = UnityEngine.Random.Range(0, 1000);
            if (main.datetime >= 22 * 3600f || main.datetime < 6 * 3600f) {
                jc = 250;
            }
            if (jc < 200) {
                anim.SetBool("Sleep", false);
                goal = chair;
            } else if (jc < 300) {
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                goal = bed;
            } else if (jc < 400) {
                anim.SetBool("Sleep", false);
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                goal = main.points[1];
            } else if (jc < 500) {
                anim.SetBool("Sleep", false);
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                goal = main.points[20];
            } else if (jc < 600) {
                anim.SetBool("Sleep", false);
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                goal = main.points[21];
            } else {
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                anim.SetBool("Sleep", false);
                goal = null;
                goalPos = getEscapePos(transform.position, 4f);
            }
            if (isAnime("Sleep") && goal && goal.name.IndexOf("bed") >= 0) {
                yield return new WaitForSeconds(UnityEngine.Random.Range(20f, 30f) / Main.speed4);
                continue;
            }
            calcPath();
            isGoal = isGoal2 = false;
            while (!isGoal && !isGoal2) {
                yield return null;
            }
            if (isGoal2) {
                yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f) / Main.speed4);
            } else if (goal && goal.name.IndexOf("chair") >= 0) {
                transform.position = goal.transform.position;
                transform.rotation = goal.transform.rotation;
                anim.SetBool("SitDown", true);
                isSitdown = true;
                yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 20f) / Main.speed4);
            } else if (goal && goal.name.IndexOf("bed") >= 0) {
                transform.position = goal.transform.position;
                transform.rotation = goal.transform.rotation;
                anim.SetBool("Sleep", true);
                yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 20f) / Main.speed4);
            } else {
                yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 10f) / Main.speed4);
            }
        }
    }

    /// <summary>
    /// Plays a sound for the held item. "tray" plays se24 before any food check, and non-food items
    /// play nothing. Drinks play se23 and add 20 to urine, which stateAfterSchool resets to 0;
    /// other food plays se24.
    /// </summary>
    private void EatOrDrinkSound() {
        if (holdItem == null) {
            return;
        }
        if (holdItem.name == "tray") {
            playSound(main.se24);
            return;
        }
        if (!isFoods(holdItem)) {
            return;
        }
        if (isDrink(holdItem)) {
            playSound(main.se23);
            urine += 20f;
        } else {
            playSound(main.se24);
        }
    }
}

}
