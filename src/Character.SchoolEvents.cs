/*
 * Runs the coroutines that drive one character through school events: an all-school meeting, a
 * physical measurement, a wetting accident, three heart-injection variants, a walk to a fixed
 * waypoint, cleaning, wandering in a basement, and a ball throw. Most movement uses the same loop:
 * set goal or goalPos, call calcPath, clear isGoal and isGoal2, then poll each frame. isGoal ends
 * the walk, and isGoal2 leads to a pause and a fresh path. Characters coordinate through static
 * fields on Main, such as the chcc list, nurseNo, and the measure1/measure2 slots. Timed waits are
 * divided by Main.speed4, so a higher value shortens them, and finished events return control by
 * setting state to 0 and newGoalTanomu to true.
 */
using UnityEngine;
using System.Collections;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Walks each participating character to an assembly spot by type. For type 3 it then plays
        /// the whole scripted meeting and finally dismisses everyone.
        /// </summary>
        IEnumerator stateAllSchoolMeetings()
        {
            // Types 2 and 40 and above skip the meeting at once and ask for a new goal through
            // newGoalTanomu.
            if (type == 2 || type >= 40)
            {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }

            if (type == 0)
            {
                goal = null;
                // Type 0 characters stand in a grid of 8 columns behind the Gym1 waypoint. Integer
                // division picks the row and the remainder picks the column.
                goalPos = GameObject.Find("WayPoint/Gym1").transform.position;
                // Rows are 1.2 units apart along +z. For no = 10 the row is 10 / 8 = 1, giving
                // +1.2 in z.
                goalPos += (no / 8) * new Vector3(0f, 0f, 1f) * 1.2f;
                // Columns are 1.5 units apart along -x. For no = 10 the column is 10 % 8 = 2,
                // giving -3.0 in x.
                goalPos -= (no % 8) * new Vector3(1f, 0f, 0f) * 1.5f;
            }
            else if (type == 1 || type == 4)
            {
                goal = null;
                goalPos = GameObject.Find("WayPoint/Gym2").transform.position;
                // Types 1 and 4 form one line along +z from Gym2, 0.5 apart, cycling every 10. For
                // no = 13 the offset is 3 × 0.5 = 1.5.
                goalPos += (no % 10) * new Vector3(0f, 0f, .5f);
            }
            else if (type == 5)
            {
                goal = null;
                goalPos = GameObject.Find("WayPoint/Gym2").transform.position;
                // Type 5 always takes the eighth place in the Gym2 line, 7 × 0.5 = 3.5 along z,
                // whatever its no is.
                goalPos += 7 * new Vector3(0f, 0f, .5f);
            }
            else if (type == 3)
            {
                // Type 3 heads for the Gym0 object through goal instead of a computed position.
                goal = GameObject.Find("WayPoint/Gym0");
            }

            while (true)
            {
                // Each pass builds a new path and picks a new random speed, so a retry after
                // isGoal2 may walk at a different pace.
                calcPath();
                isGoal = isGoal2 = false;
                speed = Random.Range(1.5f, 2.5f);
                if (type == 1 || type == 2)
                {
                    // Type 1 walks at a fixed 2.5, at the top of the random range.
                    speed = 2.5f;
                }
                if (type == 3)
                {
                    speed = 1f;
                }
                while (!isGoal && !isGoal2)
                {
                    yield return null;
                }
                if (isGoal)
                {
                    break;
                }
                else
                {
                    // After isGoal2 the character pauses before retrying. At speed4 = 1 that is 5
                    // + 1 = 6 s, and at speed4 = 5 it is 2 s.
                    yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                }
            }

            // Snaps the character exactly onto goalPos once arrival is reported.
            transform.position = goalPos;

            if (type == 0)
            {
                transform.rotation = GameObject.Find("WayPoint/Gym1").transform.rotation;
            }
            else if (type == 3)
            {
                // From here on only type 3 runs the script. Its waits add up to 68 / speed4
                // seconds, so about 68 s at speed4 = 1.
                transform.rotation = GameObject.Find("WayPoint/Gym0").transform.rotation;

                //校長の台詞
                yield return new WaitForSeconds(10f / Main.speed4);
                if (Main.English)
                {
                    // The opening and closing lines are spoken by the character at index no - 2 in
                    // Main.chcc, not by this one.
                    Main.chcc[no - 2].showTalkText("We will start \n the all school meeting"); //全校集会を始めます
                }
                else
                {
                    Main.chcc[no - 2].showTalkText("全校集会を\n始めます"); //全校集会を始めます
                }
                yield return new WaitForSeconds(3f / Main.speed4);
                if (Main.English)
                {
                    Main.chcc[no - 2].showTalkText("A speech from \nthe principal\n begins"); //校長先生からお話があります
                }
                else
                {
                    Main.chcc[no - 2].showTalkText("校長先生から\nお話があります"); //校長先生からお話があります
                }
                yield return new WaitForSeconds(3f / Main.speed4);
                if (Main.English)
                {
                    showTalkText("Hello \neveryone!"); //みなさんこんにちわ
                }
                else
                {
                    showTalkText("みなさん\nこんにちわ"); //みなさんこんにちわ
                }
                // Clears the opening speaker's bubble once this character starts talking.
                Main.chcc[no - 2].showTalkText("");
                yield return new WaitForSeconds(2f / Main.speed4);
                //生徒
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    // Entries where Main.ch[i] tests false are skipped, so gaps in the list are
                    // tolerated. Only type 0 characters answer the greeting.
                    if (Main.ch[i])
                    {
                        if (Main.chcc[i].type == 0)
                        {
                            Main.chcc[i].anim.SetTrigger("Greet");
                            if (Main.English)
                            {
                                Main.chcc[i].showTalkText("hello");//こんにちわ
                            }
                            else
                            {
                                Main.chcc[i].showTalkText("こんにちわ");//こんにちわ
                            }
                        }
                    }
                }
                yield return new WaitForSeconds(7f / Main.speed4);
                //校長
                if (Main.English)
                {
                    showTalkText("You are \nnot energetic.\n once again!"); //元気がないな、もう一度！
                }
                else
                {
                    showTalkText("元気がないな\nもう一度！"); //元気がないな、もう一度！
                }
                yield return new WaitForSeconds(3f / Main.speed4);
                if (Main.English)
                {
                    showTalkText("Hello \neveryone!"); //みなさんこんにちわ
                }
                else
                {
                    showTalkText("みなさん\nこんにちわ！"); //みなさんこんにちわ
                }
                yield return new WaitForSeconds(1f / Main.speed4);
                //生徒
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (Main.ch[i])
                    {
                        if (Main.chcc[i].type == 0)
                        {
                            // The second greeting uses the Greet2 trigger and a louder line than
                            // the first.
                            Main.chcc[i].anim.SetTrigger("Greet2");
                            if (Main.English)
                            {
                                Main.chcc[i].showTalkText("HELLO!");//こんにちわ
                            }
                            else
                            {
                                Main.chcc[i].showTalkText("こんにちわ！");//こんにちわ
                            }
                        }
                    }
                }
                yield return new WaitForSeconds(5f / Main.speed4);
                //校長
                if (Main.English)
                {
                    showTalkText("Good!"); //よろしい
                }
                else
                {
                    showTalkText("よろしい");  //よろしい

                }
                yield return new WaitForSeconds(3f / Main.speed4);
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (Main.ch[i])
                    {
                        if (Main.chcc[i].type == 0)
                        {
                            // Clears every type 0 character's reply before the main speech.
                            Main.chcc[i].showTalkText("");
                        }
                    }
                }
                yield return new WaitForSeconds(3f / Main.speed4);
                if (Main.English)
                {
                    showTalkText("(The speech from\n the principal)"); //校長からの言葉
                }
                else
                {
                    showTalkText("(校長からの言葉)"); //校長からの言葉
                }
                yield return new WaitForSeconds(13f / Main.speed4);
                if (Main.English)
                {
                    showTalkText("My speech is over"); //私からは以上です
                }
                else
                {
                    showTalkText("私からは\n以上です"); //私からは以上です
                }
                yield return new WaitForSeconds(3f / Main.speed4);
                if (Main.English)
                {
                    Main.chcc[no - 2].showTalkText("All school meeting\n has ended."); //全校集会を終わります
                }
                else
                {
                    Main.chcc[no - 2].showTalkText("これにて\n全校集会を\n終わります"); //全校集会を終わります

                }

                yield return new WaitForSeconds(3f / Main.speed4);
                if (Main.English)
                {
                    Main.chcc[no - 2].showTalkText("Rei!"); //礼
                }
                else
                {
                    Main.chcc[no - 2].showTalkText("一同礼！"); //一同礼
                }
                yield return new WaitForSeconds(1f / Main.speed4);
                //生徒
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (Main.ch[i])
                    {
                        if (Main.chcc[i].type == 0)
                        {
                            // Only this bow loop checks anim for null before setting the trigger.
                            if (Main.chcc[i].anim != null)
                            {
                                Main.chcc[i].anim.SetTrigger("Greet");
                                Main.chcc[i].showTalkText("");
                            }
                        }
                    }
                }
                yield return new WaitForSeconds(5f / Main.speed4);
                //校長
                if (Main.English)
                {
                    Main.chcc[no - 2].showTalkText("dissolve");
                }
                else
                {
                    Main.chcc[no - 2].showTalkText("解散！");
                }
                yield return new WaitForSeconds(3f / Main.speed4);

                // Dismissal covers every character with type below 40, this one included. It gives
                // each one timer2 = 20 and a new goal in state 0.
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (Main.ch[i])
                    {
                        if (Main.chcc[i].type < 40)
                        {
                            Main.chcc[i].timer2 = 20;
                            Main.chcc[i].newGoal0(0, null);
                        }
                    }
                }
            }
            else
            {
                // Types 1, 4 and 5 simply face the way the Gym2 waypoint faces.
                transform.rotation = GameObject.Find("WayPoint/Gym2").transform.rotation;
            }
            yield break;
        }


        /// <summary>
        /// Runs a physical measurement. Type 0 characters change at their locker, queue for height
        /// and weight, then change back. Type 4 opens the measuring slots and keeps watching
        /// whoever holds one.
        /// </summary>
        IEnumerator statePhysicalMeasure()
        {
            // Characters with sex 1 or type above 5 skip the event and ask for a new goal.
            if (sex == 1 || type > 5)
            {
                newGoalTanomu = true;
                state = 0;
                yield break;
            }

            if (type == 0)
            {
                speed = Random.Range(1f, 2.5f);
                if (Main.English)
                {
                    showTalkText("Phyical Mesurement\nI'll go to my locker"); //身体測定だからロッカーに行きます
                }
                else
                {
                    showTalkText("身体測定だから\nロッカーに行きます"); //身体測定だからロッカーに行きます
                }
                // Lockers are numbered from 1, so character no 0 uses locker1.
                GameObject ob = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1));
                while (true)
                {
                    goal = null;
                    goalNo = -1;
                    // Stands half a unit in front of the locker along its forward axis.
                    goalPos = ob.transform.position + ob.transform.forward * .5f;
                    calcPath();
                    isGoal = isGoal2 = false;
                    while (!isGoal && !isGoal2)
                    {
                        yield return null;
                    }
                    if (isGoal)
                    {
                        break;
                    }
                    else
                    {
                        yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                    }
                }
                LookAtNow(ob);
                GameObject door = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1) + "/door");
                // Swings the locker door open by rotating it 90° about Y and shifting it. It is
                // put back to identity and zero after the change.
                door.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90, 0f));
                door.transform.localPosition = new Vector3(.015f, 0f, .523f);
                yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                // cosNo 4 goes with the towel line and cosNo 5 with the gym-suit line. Each is
                // applied through costumeEyeChange with the current eye color.
                cosNo = 4;
                main.costumeEyeChange(no, cosNo, eyeColor, 0);
                if (Main.English)
                {
                    showTalkText("I changed to bath towel"); //バスタオルにチェンジ
                }
                else
                {
                    showTalkText("バスタオルにチェンジ"); //バスタオルにチェンジ
                }
                yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                cosNo = 5;
                main.costumeEyeChange(no, cosNo, eyeColor, 0);
                if (Main.English)
                {
                    showTalkText("I changed to the gym suit"); //体操着にチェンジ
                }
                else
                {
                    showTalkText("体操着にチェンジ"); //体操着にチェンジ
                }
                door.transform.localRotation = Quaternion.identity;
                door.transform.localPosition = Vector3.zero;
                goal = null;
                goalPos = nurse4.transform.position;
                calcPath();
                isGoal = isGoal2 = false;
                // Unlike earlier loops, only isGoal ends this wait, so an isGoal2 report does not
                // trigger a retry here.
                while (!isGoal)
                {
                    yield return null;
                }
                showTalkText("");
                transform.position = goalPos;
                personalSpace();
                LookAtNow(nurse2.transform.position);
                // This outer loop polls every 0.1 s until the measurement slot is free. On each
                // pass it also puts the character at Main.nurseNo into state 31 if it isn't there
                // already.
                while (true)
                {
                    if (Main.nurseNo >= 0)
                    {
                        if (Main.chcc[Main.nurseNo].state != 31)
                        {
                            Main.chcc[Main.nurseNo].newGoal0(31, null);
                        }
                    }
                    // -1 means the slot is free, and -2 means the type 4 character hasn't finished
                    // opening. The check and the claim run with no yield between them, so two
                    // coroutines can't both take the slot.
                    if (Main.measure1 == -1)
                    {
                        Main.measure1 = no;
                        goal = null;
                        goalPos = nurse2.transform.position;
                        // Walks slowly, at 0.6, onto the height station.
                        speed = .6f;
                        calcPath();
                        isGoal = isGoal2 = false;
                        while (!isGoal)
                        {
                            yield return null;
                        }
                        if (Main.English)
                        {
                            showTalkText("Has my height\nincreased?"); //背伸びたかな？
                        }
                        else
                        {
                            showTalkText("背伸びたかな？"); //背伸びたかな？
                        }
                        // Clears the bubbles of type 0 characters whose isGoal is set, so the
                        // height line stands out.
                        for (int i = 0; i < Main.ch.Count; i++)
                        {
                            if (Main.ch[i])
                            {
                                if (Main.chcc[i].isGoal)
                                {
                                    if (Main.chcc[i].type == 0)
                                    {
                                        Main.chcc[i].showTalkText("");
                                    }
                                }
                            }
                        }
                        Main.chcc[Main.nurseNo].showTalkText("");
                        transform.rotation = nurse2.transform.rotation;
                        transform.position = (nurse2.transform.position);
                        yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                        // Height scales linearly from 158 cm at height 1. For height 1.05 that
                        // gives 158 + 0.05 × 158 = 165.9, shown with one decimal.
                        float sincho = 158 + (height - 1f) * 158f;
                        if (Main.English)
                        {
                            Main.chcc[Main.nurseNo].showTalkText("your height is\n" + sincho.ToString("0.0") + "cm"); //身長
                        }
                        else
                        {
                            Main.chcc[Main.nurseNo].showTalkText("身長" + sincho.ToString("0.0") + "cm"); //身長
                        }
                        yield return new WaitForSeconds(2.0f / Main.speed4 + 1.0f);

                        // measure1 stays held while this character waits for measure2, so only one
                        // student is inside the measuring line at a time.
                        while (true)
                        {
                            if (Main.measure2 == -1)
                            {
                                Main.measure2 = no;
                                goal = null;
                                goalPos = nurse3.transform.position;
                                speed = .6f;
                                calcPath();
                                isGoal = isGoal2 = false;
                                while (!isGoal)
                                {
                                    yield return null;
                                }
                                showTalkText("・・・");
                                transform.rotation = nurse3.transform.rotation;
                                transform.position = (nurse3.transform.position);
                                yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                                // Weight scales the same way from 53 kg. For height 1.02 it is
                                // 54.06 and triggers the reaction below, while for 1.01 it is
                                // 53.53 and does not.
                                float taiju = 53 + (height - 1f) * (53f);
                                if (Main.English)
                                {
                                    Main.chcc[Main.nurseNo].showTalkText("Your weight is\n" + taiju.ToString("0.0") + "kg"); //体重
                                }
                                else
                                {
                                    Main.chcc[Main.nurseNo].showTalkText("体重" + taiju.ToString("0.0") + "kg"); //体重
                                }
                                // The reaction fires once height is about 1.0189 or more, where 53
                                // + (height - 1) × 53 reaches 54.
                                if (taiju >= 54)
                                {
                                    if (Main.English)
                                    {
                                        showTalkText("I’m \nfreaking out."); //やばい
                                    }
                                    else
                                    {
                                        showTalkText("やばい"); //やばい
                                    }
                                    anim.SetTrigger("Sad");
                                    for (int i = 0; i < Main.ch.Count; i++)
                                    {
                                        if (Main.ch[i])
                                        {
                                            if (Main.chcc[i].isGoal)
                                            {
                                                if (Main.chcc[i].type == 0)
                                                {
                                                    // Each nearby type 0 character with isGoal set
                                                    // echoes the line with a 50% chance (a value below
                                                    // 5000 out of 10000).
                                                    if (Random.Range(0, 10000) < 5000)
                                                    {
                                                        if (Main.English)
                                                        {
                                                            Main.chcc[i].showTalkText("You’re \nfreaking out.");//やばい
                                                        }
                                                        else
                                                        {
                                                            Main.chcc[i].showTalkText("やばい");//やばい
                                                        }


                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                yield return new WaitForSeconds(2.0f / Main.speed4 + 1.0f);
                                if (Main.English)
                                {
                                    Main.chcc[Main.nurseNo].showTalkText("Next!"); //次
                                }
                                else
                                {
                                    Main.chcc[Main.nurseNo].showTalkText("次"); //次
                                }

                                // Frees both slots together, which lets the next waiting student
                                // claim measure1.
                                Main.measure1 = -1;
                                Main.measure2 = -1;
                                showTalkText("");
                                goal = null;
                                ob = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1));
                                goalPos = ob.transform.position + ob.transform.forward * .5f;
                                calcPath();
                                // Clears both sitting flags before walking back, so the character
                                // doesn't move in a seated pose.
                                anim.SetBool("SitDown", false);
                                anim.SetBool("SitDown2", false);
                                isGoal = isGoal2 = false;
                                speed = 2f;
                                while (!isGoal)
                                {
                                    yield return null;
                                }
                                LookAtNow(ob);
                                door = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1) + "/door");
                                door.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90, 0f));
                                door.transform.localPosition = new Vector3(.015f, 0f, .523f);
                                yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                                cosNo = 4;
                                main.costumeEyeChange(no, cosNo, eyeColor, 0);
                                if (Main.English)
                                {
                                    showTalkText("I changed to bath towel"); //バスタオルにチェンジ
                                }
                                else
                                {
                                    showTalkText("バスタオルにチェンジ"); //バスタオルにチェンジ
                                }
                                yield return new WaitForSeconds(5.0f / Main.speed4 + 1.0f);
                                // Back at the locker, setSchoolUniform restores the uniform in
                                // place of the gym-suit cosNo.
                                setSchoolUniform();
                                if (Main.English)
                                {
                                    showTalkText("I changed to uniform"); //制服にチェンジ
                                }
                                else
                                {
                                    showTalkText("制服にチェンジ"); //制服にチェンジ
                                }
                                door.transform.localPosition = Vector3.zero;
                                door.transform.localRotation = Quaternion.identity;

                                // Only this path hands control back. Each step before it waits for
                                // the one before, so a student who never reaches a station stays
                                // in the event.
                                state = 0;
                                newGoalTanomu = true;
                                yield break;
                            }
                            yield return null;
                        }
                    }
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else if (type == 4)
            {
                // -2 holds both slots closed while this character walks to the nurse position.
                // Students test for -1 exactly, so none can start early.
                Main.measure1 = -2;
                Main.measure2 = -2;
                goal = null;
                goalPos = nurse.transform.position;
                calcPath();
                isGoal = isGoal2 = false;
                speed = 2.5f;
                while (!isGoal)
                {
                    yield return null;
                }
                if (Main.English)
                {
                    showTalkText("Start \nPhisical Mesurement!");//身体測定はじめるわよ
                }
                else
                {
                    showTalkText("身体測定\nはじめるわよ");//身体測定はじめるわよ
                }
                transform.position = (goalPos);
                // Faces character index 2 at the start, then opens both slots.
                LookAtNow(2);
                Main.measure1 = -1;
                Main.measure2 = -1;
                // Never exits on its own. Every 0.1 s it turns toward the measure1 holder, or
                // toward the measure2 holder when measure1 is free.
                while (true)
                {
                    if (Main.measure1 >= 0)
                    {
                        LookAtNow(Main.measure1);
                    }
                    else if (Main.measure2 >= 0)
                    {
                        LookAtNow(Main.measure2);
                    }
                    yield return new WaitForSeconds(.1f);
                }

            }
            yield break;
        }

        /// <summary>
        /// Plays a wetting accident. The character sits in the APPREHENDED pose with wait set,
        /// spills a Urine prefab at the hip, then stands up and loses 50 emotion.
        /// </summary>
        IEnumerator statePee()
        {
            if (Main.English)
            {
                showTalkText("I had an accident."); //お漏らし！
            }
            else
            {
                // The Japanese line depends on sex, while the English line is the same for both.
                if (sex == 0)
                {
                    showTalkText("いやーん");   //いやーん
                }
                else
                {
                    showTalkText("うわー"); //うわー
                }
            }
            isSitdown = true;
            anim.SetBool("APPREHENDED", true);
            wait = true;
            // This 2 s wait is not divided by speed4, so it lasts 2 s at any speed.
            yield return new WaitForSeconds(2f);

            StartCoroutine(EmotionMarkMoving("Namida", -1));
            GameObject item;
            item = Instantiate((GameObject)Resources.Load("Urine"), playerHipmaster.transform.position, Quaternion.identity);
            // Resets urine to 0 after the spill.
            urine = 0f;
            wow(false);
            // Character no 2 recovers after a fixed 2 s. Everyone else waits 3 + 25 / speed4,
            // which is 28 s at speed4 = 1 and 8 s at speed4 = 5.
            if (no == 2)
            {
                yield return new WaitForSeconds(2f);
            }
            else
            {
                yield return new WaitForSeconds(3f + 25f / Main.speed4);
            }
            wait = false;
            anim.SetBool("APPREHENDED", false);
            isSitdown = false;

            if (Main.English)
            {
                showTalkText("It's awful"); //最悪...
            }
            else
            {
                showTalkText("最悪"); //最悪...
            }
            // Takes 50 emotion and shows the same amount as floating text.
            emotion -= 50f;
            pointText("-50emotion", Color.blue);
            yield break;
        }

        /// <summary>
        /// Sends the heart effect toward character no2 in two passes of 40 frames while this
        /// character is frozen. The target is evaluated at the end only if its cafeState is still
        /// non-zero.
        /// </summary>
        IEnumerator stateHeartAttack(int no2)
        {
            showTalkText("");
            // A target whose cafeState is 0 is ignored before anything is frozen or played.
            if (Main.chcc[no2].cafeState == 0)
            {
                yield break;
            }
            freeze = true;
            // Keeps the effect's starting position, because each pass restarts from it and it is
            // restored at the end.
            Vector3 old = heart.transform.position;
            heart.Play();
            anim.SetTrigger("HeartInjection");
            for (int i = 0; i <= 1; i++)
            {
                if (Main.English)
                {
                    showTalkText("Moe\n" + " Moe\n" + " injection!"); //萌え萌えきゅ～ん
                }
                else
                {
                    showTalkText("萌え、\n萌え、\nきゅ～ん！"); //萌え萌えきゅ～ん
                }
                yield return null;
                heart.transform.position = old;
                for (int j = 0; j < 40; j++)
                {
                    // Lerping with t = Time.deltaTime moves the effect a frame-rate-dependent
                    // share of the remaining gap. At 60 fps, 40 frames cover about 1 - (59/60)^40
                    // ≈ 49% of the way to the head.
                    heart.transform.position = Vector3.Lerp(heart.transform.position, Main.chcc[no2].playerHead.transform.position, Time.deltaTime);
                    yield return null;
                    LookAtNow(no2);
                    // Checks after each frame, because the target's cafeState can change while
                    // this coroutine waits. When it does, both loops end early.
                    if (Main.chcc[no2].cafeState == 0)
                    {
                        break;
                    }
                }
                if (Main.chcc[no2].cafeState == 0)
                {
                    break;
                }
            }
            showTalkText("");
            heart.Stop();
            heart.transform.position = old;
            if (Main.chcc[no2].cafeState != 0)
            {
                // Sends an evaluation of 5 to the target, naming this character's no, only if the
                // target stayed in its cafe state.
                Main.chcc[no2].sendEval0(no, 5f);
            }

            freeze = false;
            yield break;
        }

        /// <summary>
        /// Runs four uninterrupted passes of 100 frames at character no2, then calls RestoreZombie
        /// on it. There are no cafeState checks here.
        /// </summary>
        IEnumerator stateHeartAttack2(int no2)
        {
            showTalkText("");
            freeze = true;
            Vector3 old = heart.transform.position;
            heart.Play();
            anim.SetTrigger("HeartInjection");
            for (int i = 0; i < 4; i++)
            {
                if (Main.English)
                {
                    showTalkText("Moe" + "\n Moe" + "\n injection!"); //萌え萌えきゅ～ん
                }
                else
                {
                    showTalkText("萌え、" + "\n萌え、" + "\nきゅ～ん！"); //萌え萌えきゅ～ん
                }
                yield return null;
                heart.transform.position = old;
                // At 60 fps, 100 frames close about 1 - (59/60)^100 ≈ 81% of the gap before the
                // next pass resets the effect.
                for (int j = 0; j < 100; j++)
                {
                    heart.transform.position = Vector3.Lerp(heart.transform.position, Main.chcc[no2].playerHead.transform.position, Time.deltaTime);
                    yield return null;
                    LookAtNow(no2);
                }
            }
            showTalkText("");
            heart.Stop();
            heart.transform.position = old;
            freeze = false;
            RestoreZombie(no2);

            // Unfreezes the target after 1 + 3 / speed4 seconds. The target's freeze flag is
            // cleared here but never set in this method.
            yield return new WaitForSeconds(1f + 3f / Main.speed4);
            Main.chcc[no2].freeze = false;
            yield break;
        }

        /// <summary>
        /// Same effect as stateHeartAttack2, except it fills the target's hp up to hpMax and shows
        /// a recovery label.
        /// </summary>
        IEnumerator stateHeartAttack3(int no2)
        {
            showTalkText("");
            freeze = true;
            Vector3 old = heart.transform.position;
            heart.Play();
            anim.SetTrigger("HeartInjection");
            for (int i = 0; i < 4; i++)
            {
                if (Main.English)
                {
                    showTalkText("Moe" + "\n Moe" + "\n injection!"); //萌え萌えきゅ～ん
                }
                else
                {
                    showTalkText("萌え、" + "\n萌え、" + "\nきゅ～ん！"); //萌え萌えきゅ～ん
                }
                yield return null;
                heart.transform.position = old;
                for (int j = 0; j < 100; j++)
                {
                    heart.transform.position = Vector3.Lerp(heart.transform.position, Main.chcc[no2].playerHead.transform.position, Time.deltaTime);
                    yield return null;
                    LookAtNow(no2);
                }
            }
            showTalkText("");
            heart.Stop();
            heart.transform.position = old;
            freeze = false;
            // Sets hp straight to hpMax, whatever it was before.
            Main.chcc[no2].hp = Main.chcc[no2].hpMax;

            Main.chcc[no2].pointText("hp recovery", new Color(1f, 1f, 1f));
            yield return new WaitForSeconds(1f + 3f / Main.speed4);
            Main.chcc[no2].freeze = false;
            yield break;
        }

        /// <summary>
        /// After a fixed 2 s pause, walks to main2.wayPoints[8] with a random offset and then
        /// matches the waypoint's facing.
        /// </summary>
        IEnumerator stateReimu()
        {
            yield return new WaitForSeconds(2f);
            showTalkText("");
            speed = Random.Range(1f, 2f);
            while (true)
            {
                goal = main2.wayPoints[8];
                goalNo = -1;
                // goalBias is the offset from the current position to a point from
                // getEscapePos(1f). It is recomputed on each retry, so the end spot varies.
                goalBias = getEscapePos(1f) - transform.position;
                calcPath();
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2)
                {
                    yield return null;
                }
                if (isGoal)
                {
                    break;
                }
                // Retries on the next frame after isGoal2, with no long pause as in the other
                // walks.
                yield return null;
            }
            transform.rotation = goal.transform.rotation;

            yield break;
        }

        /// <summary>
        /// Sends each type 0 character to its desk, hands it a deck brush, and then has it wander
        /// and scrub near the desk forever. Only outside code such as StopAllCoroutines ends it.
        /// </summary>
        IEnumerator stateCleanSchool()
        {
            if (type != 0)
            {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            if (Main.English)
            {
                showTalkText("Let's clean"); //掃除しよ
            }
            else
            {
                showTalkText("掃除しよ"); //掃除しよ
            }
            // Clears sitting before walking, so a seated character stands up first.
            isSitdown = false;
            anim.SetBool("SitDown", false);
            while (true)
            {
                goal = getMyDesk(no);
                goalNo = -1;
                calcPath();
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2)
                {
                    yield return null;
                }
                if (isGoal)
                {
                    break;
                }
                yield return new WaitForSeconds(1f + 3f / Main.speed4);
            }
            // The desk position is read once and anchors every later wandering spot.
            Vector3 basePos = getMyDesk(no).transform.position;
            // Destroys any earlier temporary item before the brush takes its place.
            if (tempItem != null)
            {
                Destroy(tempItem);
            }
            GameObject ob = Instantiate((GameObject)Resources.Load("deckbrush"));
            // Removes the "(Clone)" suffix that Instantiate adds, so the object's name matches the
            // prefab name.
            ob.name = ob.name.Replace("(Clone)", "");
            itemEquipRightHand(ob);
            tempItem = ob;

            while (true)
            {
                goal = null;
                goalNo = -1;
                // Each round picks a new spot from getEscapePos around the desk with 2f, and a
                // slow random speed of 0.3 to 1.
                goalPos = getEscapePos(basePos, 2f);
                speed = Random.Range(0.3f, 1f);
                while (true)
                {
                    calcPath();
                    isGoal = isGoal2 = false;
                    while (!isGoal && !isGoal2)
                    {
                        yield return null;
                    }
                    if (isGoal)
                    {
                        break;
                    }
                    // The Sanity animation bool stands in for scrubbing. It is set during the
                    // pause after an isGoal2 report and again after each arrival.
                    anim.SetBool("Sanity", true);
                    yield return new WaitForSeconds(Random.Range(3f, 5f) / Main.speed4);
                    anim.SetBool("Sanity", false);
                }
                anim.SetBool("Sanity", true);
                // Scrubs for 5 to 15 scaled seconds before choosing the next spot.
                yield return new WaitForSeconds(Random.Range(5f, 15f) / Main.speed4);
                anim.SetBool("Sanity", false);
            }
        }

        /// <summary>
        /// Keeps a character wandering slowly at random, speaking a random distress line now and
        /// then. It stops only when the character becomes the player's and Main.Auto is off.
        /// </summary>
        IEnumerator stateBasement()
        {
            if (Main.English)
            {
                showTalkText("help me"); //助けて
            }
            else
            {
                showTalkText("助けて"); //助けて
            }
            while (true)
            {
                // This is the only exit. It is checked once per round, so control is handed over
                // after the current walk and pause finish.
                if (no == playerNo && !Main.Auto)
                {
                    showTalkText("");
                    yield break;
                }
                isSitdown = false;
                // Clears the sitting pose from an earlier round before walking again.
                anim.SetBool("Bath", false);
                speed = Random.Range(0.4f, 1.3f);
                goal = null;
                goalNo = -1;
                goalPos = getEscapePos(2f);
                calcPath();
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2)
                {
                    yield return null;
                }
                // Picks from 0 to 9999. Values below 1000, 2000 and 3000 each give one line (10%
                // each), and the other 70% clear the bubble.
                int jc = Random.Range(0, 10000);
                if (Main.English)
                {
                    if (jc < 1000)
                    {
                        showTalkText("help me"); //助けて
                    }
                    else if (jc < 2000)
                    {
                        showTalkText("I want to go home"); //家に帰りたい
                    }
                    else if (jc < 3000)
                    {
                        showTalkText("I'm scared!"); //怖い。
                    }
                    else
                    {
                        showTalkText("");
                    }
                }
                else
                {
                    if (jc < 1000)
                    {
                        showTalkText("助けて"); //助けて
                    }
                    else if (jc < 2000)
                    {
                        showTalkText("家に帰りたい"); //家に帰りたい
                    }
                    else if (jc < 3000)
                    {
                        showTalkText("怖い!"); //怖い。
                    }
                    else
                    {
                        showTalkText("");
                    }
                }
                int jc2 = Random.Range(0, 10000);
                // In 20% of rounds the character sits with the Bath pose for 10 to 20 scaled
                // seconds. Otherwise it stands for 1 to 20.
                if (jc2 < 2000)
                {
                    isSitdown = true;
                    anim.SetBool("Bath", true);
                    yield return new WaitForSeconds(Random.Range(10f, 20f) / Main.speed4);
                }
                else
                {
                    yield return new WaitForSeconds(Random.Range(1f, 20f) / Main.speed4);
                }

            }
        }

        /// <summary>
        /// Cancels every running coroutine on this character and restarts eventSystem. state is
        /// written first, so it already holds 48 when eventSystem starts.
        /// </summary>
        public void goCatchBall()
        {
            state = 48;
            StopAllCoroutines();
            StartCoroutine(eventSystem());
        }

        /// <summary>
        /// Faces targetNo, walks depending on distance, and if holding an item throws it at the
        /// target as a physics object. Afterwards it clears the target and asks for a new goal.
        /// </summary>
        IEnumerator stateCatchBall()
        {
            // targetNo = -1 means there is no partner. It is checked again after every wait
            // because outside code can clear it at any time.
            if (targetNo == -1)
            {
                yield break;
            }
            wait = true;
            LookAtNow(targetNo);
            yield return new WaitForSeconds(Random.Range(2f, 3f) / Main.speed4);
            wait = false;

            // This loop runs at most once, since it ends in an unconditional break. Its loop form
            // lets the -1 checks exit early with break.
            while (true)
            {
                if (targetNo == -1)
                {
                    break;
                }
                isSitdown = false;
                anim.SetBool("Bath", false);
                goal = null;
                goalNo = -1;
                float dist = Vector3.Distance(transform.position, Main.ch[targetNo].transform.position);
                // A target more than 10 units away is approached quickly, at 1.5 to 3, toward a
                // point near it. A nearer target only leads to a slow shuffle near this
                // character's own position.
                if (dist > 10f)
                {
                    goalPos = getEscapePos(Main.ch[targetNo].transform.position, 2f);
                    speed = Random.Range(1.5f, 3f);
                }
                else
                {
                    goalPos = getEscapePos(transform.position, 2f);
                    speed = Random.Range(0.4f, 1.3f);
                }
                calcPath();
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2)
                {
                    // Checks every frame so that a cleared target stops the walk at once.
                    if (targetNo == -1)
                    {
                        break;
                    }
                    yield return null;
                }
                if (targetNo == -1)
                {
                    break;
                }
                LookAtNow(targetNo);
                yield return new WaitForSeconds(Random.Range(1f, 3f) / Main.speed4);
                break;
            }
            if (targetNo == -1)
            {
                yield break;
            }
            LookAtNow(targetNo);

            if (holdItem != null)
            {
                playSound(main.se27);
                // An item named "sball" is kicked. Any other item is swung with the Swing3
                // trigger.
                if (holdItem.name == "sball")
                {
                    anim.SetTrigger("Kick");
                }
                else
                {
                    anim.SetTrigger("Swing3");
                }
                // This 0.7 s wind-up is not scaled by speed4, so the release lines up with the
                // animation.
                yield return new WaitForSeconds(0.7f);
                if (targetNo == -1)
                {
                    yield break;
                }
                // Detaches the item so it moves freely. It has no gravity, is non-kinematic, and
                // has a solid collider.
                holdItem.transform.parent = null;
                holdItem.GetComponent<Rigidbody>().useGravity = false;
                holdItem.GetComponent<Rigidbody>().isKinematic = false;
                holdItem.GetComponent<SphereCollider>().isTrigger = false;
                // Aims one unit above the target's position rather than at its base.
                Quaternion rot = Quaternion.LookRotation(Main.ch[targetNo].transform.position + Vector3.up * 1f - holdItem.transform.position);
                holdItem.transform.rotation = rot;
                // Marks this character as the thrower and gives the ball2 component a timer of 5.
                holdItem.GetComponent<ball2>().owner = no;
                holdItem.GetComponent<ball2>().timer = 5.0f;
                // A single impulse of 2 along the aimed forward axis launches it. With gravity
                // off, it travels in a straight line.
                holdItem.GetComponent<Rigidbody>().AddForce(holdItem.transform.forward * 2, ForceMode.Impulse);
                // Clears both hold references so this character no longer counts as carrying the
                // item.
                isItemHave = -1;
                holdItem = null;
                if (Main.English)
                {
                    showTalkText("Here,\ncatch!"); //いくよー
                }
                else
                {
                    showTalkText("いくよー"); //いくよー
                }
                LookAtNow(targetNo);
                yield return new WaitForSeconds(Random.Range(1f, 3f) / Main.speed4);
            }
            // Reached with or without a held item. Clearing targetNo and setting newGoalTanomu
            // hands the character back for a new goal.
            targetNo = -1;
            state = 0;
            newGoalTanomu = true;
            yield break;
        }

    }
}
