/*
 * Three coroutines that run a character through three steps: changing clothes at a locker for a
 * class or club activity, changing back into school uniform, and walking to a morning seat or post
 * and greeting someone. They share the fields state, goal, goalPos, goalNo, isGoal and isGoal2
 * with the pathing code. Each one walks by setting a target, calling calcPath, clearing isGoal and
 * isGoal2, and polling every frame until one of the two flags turns true. isGoal ends the walk;
 * isGoal2 starts a timed retry. Every normal exit sets newGoalTanomu to true, and the state a
 * coroutine leaves behind tells the next step what to do.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.AI;
using System;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Chooses the outfit from taikuNo when it is non-zero, otherwise from clubNo. If the
        /// character already wears that outfit, it jumps straight to the activity state. If not, it
        /// walks to the character's locker, opens the door, swaps the costume through
        /// main.costumeEyeChange or setSchoolUniform, closes the door and sets the state for the
        /// activity.
        /// </summary>
        IEnumerator stateLocker()
        {
            // Characters with a positive type never change clothes here; they drop to state 0 and
            // ask for a new goal.
            if (type > 0)
            {
                newGoalTanomu = true;
                state = 0;
                yield break;
            }
            // taikuNo takes precedence over clubNo: clubNo is consulted only when taikuNo is 0.
            // Both index the same activity table, so activity 1 maps to state 9 and activity 2
            // maps to state 10 either way.
            if (taikuNo != 0)
            {
                // These are early exits for when the current costume already suits the activity.
                // For sex 1, cosNo 2 serves activities 1, 4, 5 and 9, and cosNo 1 serves activity
                // 2. Activities 3, 6, 7, 8 and 10 need isUniform(no). For example, taikuNo 4 with
                // cosNo 2 sets state 25 at once, with no walk.
                if (sex == 1)
                {
                    if (taikuNo == 1 && cosNo == 2) { state = 9; newGoalTanomu = true; yield break; }
                    if (taikuNo == 2 && cosNo == 1) { state = 10; newGoalTanomu = true; yield break; }
                    if (taikuNo == 3 && isUniform(no)) { state = 23; newGoalTanomu = true; yield break; }
                    if (taikuNo == 4 && cosNo == 2) { state = 25; newGoalTanomu = true; yield break; }
                    if (taikuNo == 5 && cosNo == 2) { state = 29; newGoalTanomu = true; yield break; }
                    if (taikuNo == 6 && isUniform(no)) { state = 46; newGoalTanomu = true; yield break; }
                    if (taikuNo == 7 && isUniform(no)) { state = 43; newGoalTanomu = true; yield break; }
                    if (taikuNo == 8 && isUniform(no)) { state = 45; newGoalTanomu = true; yield break; }
                    if (taikuNo == 9 && cosNo == 2) { state = 44; newGoalTanomu = true; yield break; }
                    if (taikuNo == 10 && isUniform(no)) { state = 53; newGoalTanomu = true; yield break; }
                }
                else
                {
                    // The other sex has its own costume numbers for the same activities: 5 for
                    // activities 1, 5 and 9, 3 for activity 2, and 11 for activity 4. The target
                    // states match the branch above.
                    if (taikuNo == 1 && cosNo == 5) { state = 9; newGoalTanomu = true; yield break; }
                    if (taikuNo == 2 && cosNo == 3) { state = 10; newGoalTanomu = true; yield break; }
                    if (taikuNo == 3 && isUniform(no)) { state = 23; newGoalTanomu = true; yield break; }
                    if (taikuNo == 4 && cosNo == 11) { state = 25; newGoalTanomu = true; yield break; }
                    if (taikuNo == 5 && cosNo == 5) { state = 29; newGoalTanomu = true; yield break; }
                    if (taikuNo == 6 && isUniform(no)) { state = 46; newGoalTanomu = true; yield break; }
                    if (taikuNo == 7 && isUniform(no)) { state = 43; newGoalTanomu = true; yield break; }
                    if (taikuNo == 8 && isUniform(no)) { state = 45; newGoalTanomu = true; yield break; }
                    if (taikuNo == 9 && cosNo == 5) { state = 44; newGoalTanomu = true; yield break; }
                    if (taikuNo == 10 && isUniform(no)) { state = 53; newGoalTanomu = true; yield break; }
                }
            }
            else
            {
                // This club table stops at activity 9. A clubNo of 10 never takes the early exit
                // and carries on to the walk.
                if (sex == 1)
                {
                    if (clubNo == 1 && cosNo == 2) { state = 9; newGoalTanomu = true; yield break; }
                    if (clubNo == 2 && cosNo == 1) { state = 10; newGoalTanomu = true; yield break; }
                    if (clubNo == 3 && isUniform(no)) { state = 23; newGoalTanomu = true; yield break; }
                    if (clubNo == 4 && cosNo == 2) { state = 25; newGoalTanomu = true; yield break; }
                    if (clubNo == 5 && cosNo == 2) { state = 29; newGoalTanomu = true; yield break; }
                    if (clubNo == 6 && isUniform(no)) { state = 46; newGoalTanomu = true; yield break; }
                    if (clubNo == 7 && isUniform(no)) { state = 43; newGoalTanomu = true; yield break; }
                    if (clubNo == 8 && isUniform(no)) { state = 45; newGoalTanomu = true; yield break; }
                    if (clubNo == 9 && cosNo == 2) { state = 44; newGoalTanomu = true; yield break; }
                }
                else
                {
                    if (clubNo == 1 && cosNo == 5) { state = 9; newGoalTanomu = true; yield break; }
                    if (clubNo == 2 && cosNo == 3) { state = 10; newGoalTanomu = true; yield break; }
                    if (clubNo == 3 && isUniform(no)) { state = 23; newGoalTanomu = true; yield break; }
                    if (clubNo == 4 && cosNo == 11) { state = 25; newGoalTanomu = true; yield break; }
                    if (clubNo == 5 && cosNo == 5) { state = 29; newGoalTanomu = true; yield break; }
                    if (clubNo == 6 && isUniform(no)) { state = 46; newGoalTanomu = true; yield break; }
                    if (clubNo == 7 && isUniform(no)) { state = 43; newGoalTanomu = true; yield break; }
                    if (clubNo == 8 && isUniform(no)) { state = 45; newGoalTanomu = true; yield break; }
                    if (clubNo == 9 && cosNo == 5) { state = 44; newGoalTanomu = true; yield break; }
                }

            }

            // The announcement indexes clubNameE or clubNameJ with the same activity number chosen
            // above. Any taikuNo or clubNo that reaches this line must therefore be a valid index
            // into those arrays.
            if (taikuNo != 0)
            {
                if (Main.English) showTalkText(clubNameE[taikuNo] + " class\nI'll go to my locker");
                else showTalkText(clubNameJ[taikuNo] + "の授業です\nロッカーに行きます");
            }
            else
            {
                if (Main.English) showTalkText(clubNameE[clubNo] + " club \nI'll go to my locker");
                else showTalkText(clubNameJ[clubNo] + "部です\nロッカーに行きます");
            }

            goal = null;

            #region ロッカーの場所を特定
            GameObject ob;
            // Locker objects are found by scene path. For sex 0, locker numbers are no + 1, so no
            // 4 gives locker5. For sex 1, the values 2, 7, 14, 22, 30 and 45 map to Menslockers
            // locker1 to locker6, and every other no shares locker7.
            if (sex == 0)
            {
                ob = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1));
            }
            else
            {
                if (no == 2)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 1);
                }
                else if (no == 7)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 2);
                }
                else if (no == 14)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 3);
                }
                else if (no == 22)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 4);
                }
                else if (no == 30)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 5);
                }
                else if (no == 45)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 6);
                }
                else
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 7);
                }
            }
            // This is a walk-and-retry loop. goal is cleared and goalNo set to -1 so that calcPath
            // steers toward goalPos rather than a tracked object. The sit-down flags are cleared
            // so the character stands up before walking.
            while (true)
            {
                goal = null;
                goalNo = -1;
                // The target sits half a unit in front of the locker along its forward axis, which
                // keeps the character from walking into the locker itself.
                goalPos = ob.transform.position + (ob.transform.forward * 0.5f);
                calcPath();
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2) yield return null;
                // Only isGoal ends the loop. When isGoal2 is set instead, the character waits 5 /
                // Main.speed4 + 1 seconds and recomputes the path. At speed4 1 that wait is 6 s;
                // at speed4 5 it is 2 s.
                if (isGoal) break;
                else yield return new WaitForSeconds((5f / Main.speed4) + 1f);
            }
            // The character turns to face the locker once it arrives, before the door is opened.
            LookAtNow(ob);
            #endregion
            #region 着替える
            // Any carried bag is dropped before the change.
            dropBag();
            // For sex 0 the door is the child "door" of the same locker found above. For sex 1 the
            // mapping repeats the Menslockers table, so both tables must be kept in step when
            // lockers are added.
            GameObject door = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1) + "/door");
            if (sex == 1)
            {
                if (no == 2)
                {
                    door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 1 + "/door");
                }
                else if (no == 7)
                {
                    door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 2 + "/door");
                }
                else if (no == 14)
                {
                    door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 3 + "/door");
                }
                else if (no == 22)
                {
                    door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 4 + "/door");
                }
                else if (no == 30)
                {
                    door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 5 + "/door");
                }
                else if (no == 45)
                {
                    door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 6 + "/door");
                }
                else
                {
                    door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 7 + "/door");
                }
            }
            // This pose swings the door open: 90 degrees about the local y axis, shifted to the
            // hinge offset. The reset after the outfit branches returns it to local origin and
            // identity, so the door prefab is expected to rest at that pose when closed.
            door.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            door.transform.localPosition = new Vector3(0.015f, 0, 0.523f);

            // This pause is the time spent at the open locker before any costume swap. It scales
            // with Main.speed4 the same way as the retry delay.
            yield return new WaitForSeconds((5f / Main.speed4) + 1f);


            //水泳
            if (taikuNo == 2 || (taikuNo == 0 && clubNo == 2))
            {
                // The outfit branches below are independent if statements, not an else chain.
                // Exactly which ones run is decided only by sex, taikuNo and clubNo, and each sets
                // state for its own activity. For sex 1, swimming is a single swap to costume 1
                // and state 10, with no towel step.
                if (sex == 1)
                {
                    cosNo = 1;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to swimsuit");
                    else showTalkText("水着にチェンジ");
                    state = 10;
                }
            }
            if (sex == 1)
            {
                // For sex 1, activities 1, 4, 5 and 9 all use costume 2. The activity number then
                // selects state 9, 25, 29 or 44.
                if (taikuNo == 1 || taikuNo == 4 || taikuNo == 5 || taikuNo == 9)
                {
                    cosNo = 2;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to jersey");
                    else showTalkText("体操着にチェンジ");
                    if (taikuNo == 1) state = 9;
                    if (taikuNo == 4) state = 25;
                    if (taikuNo == 5) state = 29;
                    if (taikuNo == 9) state = 44;
                }
            }
            // This is the club version of the jersey swap. It is guarded by taikuNo == 0 so that
            // it cannot run after a class branch has already picked the outfit.
            if (sex == 1 && taikuNo == 0)
            {
                if (clubNo == 1 || clubNo == 4 || clubNo == 5 || clubNo == 9)
                {
                    cosNo = 2;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to jersey");
                    else showTalkText("体操着にチェンジ");
                    if (clubNo == 1) state = 9;
                    if (clubNo == 4) state = 25;
                    if (clubNo == 5) state = 29;
                    if (clubNo == 9) state = 44;
                }
            }
            if (sex == 1)
            {
                // Uniform activities do not set cosNo directly; setSchoolUniform handles the
                // costume. The activity number picks state 23, 46, 43 or 45.
                if (taikuNo == 3 || taikuNo == 6 || taikuNo == 7 || taikuNo == 8)
                {
                    if (Main.English) showTalkText("I changed to uniform");
                    else showTalkText("制服にチェンジ");
                    setSchoolUniform();
                    if (taikuNo == 3) state = 23;
                    if (taikuNo == 6) state = 46;
                    if (taikuNo == 7) state = 43;
                    if (taikuNo == 8) state = 45;
                }
            }
            if (sex == 1 && taikuNo == 0)
            {
                if (clubNo == 3 || clubNo == 6 || clubNo == 7 || clubNo == 8)
                {
                    if (Main.English) showTalkText("I changed to uniform");
                    else showTalkText("制服にチェンジ");
                    setSchoolUniform();
                    if (clubNo == 3) state = 23;
                    if (clubNo == 6) state = 46;
                    if (clubNo == 7) state = 43;
                    if (clubNo == 8) state = 45;
                }
            }
            if (sex == 1)
            {
                if (taikuNo == 3 || taikuNo == 6 || taikuNo == 7 || taikuNo == 8)
                {
                    if (Main.English) showTalkText("I changed to uniform");
                    else showTalkText("制服にチェンジ");
                    setSchoolUniform();
                    if (taikuNo == 3) state = 23;
                    if (taikuNo == 6) state = 46;
                    if (taikuNo == 7) state = 43;
                    if (taikuNo == 8) state = 45;
                }
            }
            // For sex 0 the change goes through an intermediate costume 4 with its own timed pause
            // before the final outfit. For example, taikuNo 5 shows costume 4, waits 5 / speed4 +
            // 1 seconds, then switches to costume 5 and sets state 29.
            if (sex == 0)
            {
                if (taikuNo == 1 || taikuNo == 5 || taikuNo == 9)
                {
                    cosNo = 4;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to bath towel");
                    else showTalkText("バスタオルにチェンジ");

                    yield return new WaitForSeconds((5f / Main.speed4) + 1f);

                    cosNo = 5;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to the gym suit");
                    else showTalkText("体操着にチェンジ");

                    if (taikuNo == 1) state = 9;
                    if (taikuNo == 5) state = 29;
                    if (taikuNo == 9) state = 44;
                }
            }
            // This is the club counterpart of the sex 0 gym suit change, taking the same two-step
            // path.
            if (sex == 0 && taikuNo == 0)
            {
                if (clubNo == 1 || clubNo == 5 || clubNo == 9)
                {
                    cosNo = 4;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to bath towel");
                    else showTalkText("バスタオルにチェンジ");

                    yield return new WaitForSeconds((5f / Main.speed4) + 1f);

                    cosNo = 5;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to the gym suit");
                    else showTalkText("体操着にチェンジ");

                    if (clubNo == 1) state = 9;
                    if (clubNo == 5) state = 29;
                    if (clubNo == 9) state = 44;
                }
            }
            // Swimming for sex 0 uses the two-step change ending in costume 3, and sets state 10.
            if (taikuNo == 2 || (taikuNo == 0 && clubNo == 2))
            {
                if (sex == 0)
                {
                    cosNo = 4;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to bath towel");
                    else showTalkText("バスタオルにチェンジ");

                    yield return new WaitForSeconds((5f / Main.speed4) + 1f);

                    cosNo = 3;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to swimsuit");
                    else showTalkText("水着にチェンジ");
                    state = 10;
                }
            }
            // Activity 4 for sex 0 ends in costume 11 and state 25. For sex 1 the same activity is
            // handled by the jersey branch above.
            if (taikuNo == 4 || (taikuNo == 0 && clubNo == 4))
            {
                if (sex == 0)
                {
                    cosNo = 4;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to bath towel");
                    else showTalkText("バスタオルにチェンジ");

                    yield return new WaitForSeconds((5f / Main.speed4) + 1f);

                    cosNo = 11;
                    main.costumeEyeChange(no, cosNo, eyeColor);

                    if (Main.English) showTalkText("I changed to karate suit");
                    else showTalkText("空手着にチェンジ");

                    state = 25;
                }
            }
            // This uniform change for sex 0 has no towel step: setSchoolUniform is called straight
            // after the message.
            if (sex == 0)
            {
                if (taikuNo == 3 || taikuNo == 6 || taikuNo == 7 || taikuNo == 8)
                {
                    if (Main.English) showTalkText("I changed to uniform");
                    else showTalkText("制服にチェンジ");
                    setSchoolUniform();
                    if (taikuNo == 3) state = 23;
                    if (taikuNo == 6) state = 46;
                    if (taikuNo == 7) state = 43;
                    if (taikuNo == 8) state = 45;
                }
            }
            if (sex == 0 && taikuNo == 0)
            {
                if (clubNo == 3 || clubNo == 6 || clubNo == 7 || clubNo == 8)
                {
                    if (Main.English) showTalkText("I changed to uniform");
                    else showTalkText("制服にチェンジ");
                    setSchoolUniform();
                    if (clubNo == 3) state = 23;
                    if (clubNo == 6) state = 46;
                    if (clubNo == 7) state = 43;
                    if (clubNo == 8) state = 45;
                }
            }

            // The door returns to its closed pose before the new goal is requested, including on
            // paths where no outfit branch matched.
            door.transform.localPosition = Vector3.zero;
            door.transform.localRotation = Quaternion.identity;
            // If no branch matched, state keeps the value it had on entry. The request for a new
            // goal is still made.
            newGoalTanomu = true;
            #endregion
        }


        /// <summary>
        /// Returns the character to school uniform at the same locker used by stateLocker and
        /// leaves it in state 8. When isUniform(no) already holds, it skips the walk and goes
        /// straight to state 8.
        /// </summary>
        IEnumerator stateLocker2()
        {
            // Characters with a positive type skip clothing entirely and reset to state 0, as in
            // stateLocker.
            if (type > 0)
            {
                newGoalTanomu = true;
                state = 0;
                yield break;
            }
            if (isUniform(no))
            {
                state = 8;
                newGoalTanomu = true;
                yield break;
            }

            if (Main.English) showTalkText("I'll go to my locker");
            else showTalkText("ロッカーに行きます");

            goal = null;

            #region ロッカーの場所を特定
            // This is the same locker mapping as stateLocker, so the mapping must be changed in
            // both places together.
            GameObject ob;
            if (sex == 0)
            {
                ob = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1));
            }
            else
            {
                if (no == 2)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 1);
                }
                else if (no == 7)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 2);
                }
                else if (no == 14)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 3);
                }
                else if (no == 22)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 4);
                }
                else if (no == 30)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 5);
                }
                else if (no == 45)
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 6);
                }
                else
                {
                    ob = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 7);
                }
            }
            // This is the same walk-and-retry loop to half a unit in front of the locker, with the
            // same 5 / speed4 + 1 second retry delay after isGoal2.
            while (true)
            {
                goal = null;
                goalNo = -1;
                goalPos = ob.transform.position + (ob.transform.forward * 0.5f);
                calcPath();
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2) yield return null;
                if (isGoal) break;
                else yield return new WaitForSeconds((5f / Main.speed4) + 1f);
            }
            LookAtNow(ob);
            #endregion
            #region 着替える



            // Here the door is taken as the child "door" of the locker already found, so it always
            // matches ob. A locker without that child makes .gameObject fail on null.
            GameObject door = ob.transform.Find("door").gameObject;

            door.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            door.transform.localPosition = new Vector3(0.015f, 0, 0.523f);

            yield return new WaitForSeconds((5f / Main.speed4) + 1f);

            // For sex 0, the uniform is put on after an intermediate costume 4 and one more timed
            // pause. For sex 1, setSchoolUniform is called straight away. Both paths then show the
            // same uniform message.
            if (sex == 0)
            {
                cosNo = 4;
                main.costumeEyeChange(no, cosNo, eyeColor);

                if (Main.English) showTalkText("I changed to bath towel");
                else showTalkText("バスタオルにチェンジ");

                yield return new WaitForSeconds((5f / Main.speed4) + 1f);
                setSchoolUniform();
            }
            else
            {
                setSchoolUniform();
            }
            if (Main.English) showTalkText("I changed to uniform");
            else showTalkText("制服にチェンジ");


            // The door is closed before the state changes, so the next state never starts with a
            // door left open.
            door.transform.localPosition = Vector3.zero;
            door.transform.localRotation = Quaternion.identity;
            state = 8;
            newGoalTanomu = true;
            #endregion
        }







        /// <summary>
        /// Sends a character to its morning position, which depends on type. It walks there with
        /// retries, handles arrival effects such as the principal greeting or the desk bag, greets
        /// the nearest character, sits if the target is a chair, and finally returns to state 0.
        /// </summary>
        IEnumerator stateGotoSchool()
        {
            // Types of 40 and above skip the whole routine. Types 1 to 39 that are not listed
            // below fall through to the teacher-chair branch.
            if (type >= 40)
            {
                newGoalTanomu = true;
                state = 0;
                yield break;
            }
            // State 12 marks the character as walking to school until the final reset to 0.
            state = 12;
            while (true)
            {
                // The target is chosen inside the loop, so each retry looks the objects up again.
                // Type 0 goes to its own desk through getMyDesk(no). Types 2 to 5 have fixed
                // objects.
                if (type == 2)
                {
                    goal = GameObject.Find("/School/shopChair");
                }
                else if (type == 3)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair (6)");
                }
                else if (type == 4)
                {
                    goal = GameObject.Find("/WayPoint/nurse");
                }
                else if (type == 5)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair (7)");
                }
                else if (type == 0)
                {
                    goal = getMyDesk(no);
                }
                else
                {
                    // Other types are seated by their offset from Main.TeacherStartNo. Offset 0
                    // goes to "Chair", and offsets 1 to 5 go to "Chair (1)" to "Chair (5)". For
                    // offsets outside 0 to 5 no branch assigns, so goal keeps whatever value it
                    // held.
                    if (no == Main.TeacherStartNo)
                    {
                        goal = GameObject.Find("/School/TeacherRoom/Chair");
                    }
                    if (no == Main.TeacherStartNo + 1)
                    {
                        goal = GameObject.Find("/School/TeacherRoom/Chair (1)");
                    }
                    if (no == Main.TeacherStartNo + 2)
                    {
                        goal = GameObject.Find("/School/TeacherRoom/Chair (2)");
                    }
                    if (no == Main.TeacherStartNo + 3)
                    {
                        goal = GameObject.Find("/School/TeacherRoom/Chair (3)");
                    }
                    if (no == Main.TeacherStartNo + 4)
                    {
                        goal = GameObject.Find("/School/TeacherRoom/Chair (4)");
                    }
                    if (no == Main.TeacherStartNo + 5)
                    {
                        goal = GameObject.Find("/School/TeacherRoom/Chair (5)");
                    }
                }
                // Unlike the locker walk, goal is left set here, so calcPath is expected to steer
                // toward that object.
                goalNo = -1;
                calcPath();
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2) yield return null;
                // After isGoal2 the retry waits 1 + 3 / Main.speed4 seconds, which is 4 s at
                // speed4 1, and then looks up the target again.
                if (isGoal) break;
                else yield return new WaitForSeconds(1f + 3f / Main.speed4);
            }
            // When a type 3 character arrives, every living character of type 1 or 5 that is
            // currently at its own goal plays Greet and shows the greeting. The loop bound comes
            // from Main.ch.Count but it indexes Main.chcc, so the two collections are expected to
            // have the same length.
            if (type == 3 && isGoal)
            {
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    // Null entries and dead characters are skipped before their fields are read.
                    if (Main.chcc[i] == null) continue;
                    if (Main.chcc[i].isDead) continue;
                    if (Main.chcc[i].type == 1 || Main.chcc[i].type == 5)
                    {
                        if (Main.chcc[i].isGoal)
                        {
                            Main.chcc[i].anim.SetTrigger("Greet");

                            if (Main.English) Main.chcc[i].showTalkText("Good morning\nPrincipal");
                            else Main.chcc[i].showTalkText("おはようございます\n校長先生");
                        }
                    }
                }
            }

            // A type 0 character that arrives puts down any held bag. Each bag name has its own
            // fixed local offset and rotation under myDesk. Either hand slot can hold one, and
            // each slot is cleared with its have-flag set to -1.
            if (type == 0 && isGoal)
            {
                if (isGoal && holdItem2 != null && holdItem2.name == "bag")
                {
                    holdItem2.transform.SetParent(myDesk.transform);
                    holdItem2.transform.localPosition = new Vector3(0.39f, 0.055f, 0.0018f);
                    holdItem2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                    holdItem2 = null;
                    isItemHave2 = -1;
                }
                if (isGoal && holdItem != null && holdItem.name == "bag")
                {
                    holdItem.transform.SetParent(myDesk.transform);
                    holdItem.transform.localPosition = new Vector3(0.39f, 0.055f, 0.0018f);
                    holdItem.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                    holdItem = null;
                    isItemHave = -1;
                }
                // "bag2" and "bag3" share a rotation but sit at different heights on the desk:
                // local y is 0.2237 for bag2 and 0.379 for bag3.
                if (isGoal && holdItem2 != null && holdItem2.name == "bag2")
                {
                    holdItem2.transform.SetParent(myDesk.transform);
                    holdItem2.transform.localPosition = new Vector3(0.3168f, 0.2237f, 0.004f);
                    holdItem2.transform.localRotation = Quaternion.Euler(new Vector3(-86.1f, 92.26f, -90.85f));
                    holdItem2 = null;
                    isItemHave2 = -1;
                }
                if (isGoal && holdItem != null && holdItem.name == "bag2")
                {
                    holdItem.transform.SetParent(myDesk.transform);
                    holdItem.transform.localPosition = new Vector3(0.3168f, 0.2237f, 0.004f);
                    holdItem.transform.localRotation = Quaternion.Euler(new Vector3(-86.1f, 92.26f, -90.85f));
                    holdItem = null;
                    isItemHave = -1;
                }
                if (isGoal && holdItem2 != null && holdItem2.name == "bag3")
                {
                    holdItem2.transform.SetParent(myDesk.transform);
                    holdItem2.transform.localPosition = new Vector3(0.368f, 0.379f, 0.004f);
                    holdItem2.transform.localRotation = Quaternion.Euler(new Vector3(-86.1f, 92.26f, -90.85f));
                    holdItem2 = null;
                    isItemHave2 = -1;
                }
                if (isGoal && holdItem != null && holdItem.name == "bag3")
                {
                    holdItem.transform.SetParent(myDesk.transform);
                    holdItem.transform.localPosition = new Vector3(0.368f, 0.379f, 0.004f);
                    holdItem.transform.localRotation = Quaternion.Euler(new Vector3(-86.1f, 92.26f, -90.85f));
                    holdItem = null;
                    isItemHave = -1;
                }
            }
            // GetNearest returns -1 when there is nobody to greet, which skips the whole greeting
            // block including its 3 / speed4 pause.
            int nearNo = GetNearest();
            if (nearNo != -1)
            {
                // Both characters are turned to face each other before the greeting animation
                // starts.
                LookAtNow(nearNo);
                LookAtMe(nearNo);
                // Toward a non-teacher, the character picks Greet2 or Greet with even odds.
                // Random.Range(0, 10000) on integers excludes 10000, so exactly 5000 of the 10000
                // values choose Greet2.
                if (!isTeacher(Main.chcc[nearNo].type))
                {
                    if (Main.English) showTalkText("Good morning");
                    else showTalkText("おはよう");
                    if (UnityEngine.Random.Range(0, 10000) < 5000)
                    {
                        // The coroutine polls isAnime each frame until the greeting clip finishes,
                        // so the pause after it starts only once the animation ends.
                        anim.SetTrigger("Greet2");
                        while (isAnime("Greet2")) yield return null;
                    }
                    else
                    {
                        anim.SetTrigger("Greet");
                        while (isAnime("Greet")) yield return null;
                    }
                }
                else
                {
                    // Toward a teacher, the Japanese text switches to a politer form and always
                    // uses the Greet trigger.
                    if (Main.English) showTalkText("Good morning");
                    else showTalkText("おはようございます。");
                    anim.SetTrigger("Greet");
                    while (isAnime("Greet")) yield return null;
                }
                yield return new WaitForSeconds(3f / Main.speed4);
            }
            // Sitting happens only when the reached goal's name contains "Chair". The character
            // snaps to the chair's exact position and rotation rather than relying on where the
            // path stopped.
            if (isGoal && goal && goal.name.IndexOf("Chair") >= 0)
            {
                transform.position = goal.transform.position;
                transform.rotation = goal.transform.rotation;
                anim.SetBool("SitDown", true);
                isSitdown = true;
                // The seated wait is a random 3 to 6 seconds divided by Main.speed4. After it,
                // stateGetItemFromDesk runs as a nested coroutine and must finish before this one
                // continues.
                yield return new WaitForSeconds(UnityEngine.Random.Range(3.0f, 6.0f) / Main.speed4);
                yield return stateGetItemFromDesk();
            }
            while (isCommunicate) yield return null;
            // Before the reset, the coroutine waits while isCommunicate is true, so an ongoing
            // conversation is never cut off by the switch to state 0.
            state = 0;
            newGoalTanomu = true;
        }
    }
}
