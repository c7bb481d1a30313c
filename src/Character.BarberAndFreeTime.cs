/*
 * Runs two of a character's behaviours as Unity coroutines: a barber visit and a free-time routine
 * that chooses what to do next. At the barber, the serving character (type 44) and the customers
 * coordinate only through the shared main.barber slot, which holds the seated customer's index or
 * -1, and main.barber2, which holds the server's own index. stateFreeTime checks a fixed order of
 * cases: basement, held tickets, after-school and weekend rolls, per-type routines, changing
 * clothes, then an endless loop of walking to goals. Most branches hand off by setting state and
 * newGoalTanomu (ticket holders call newGoal instead). The loops move a character by calling
 * calcPath and then polling isGoal (goal reached) or isGoal2 (other outcome) once per frame.
 */
namespace Yandere
{
    using System;
    using System.Collections;
    using UnityEngine;

    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Has two roles. Type 44 characters serve in an outer while(true) that has no exit, so
        /// they never reach the customer half below. Every other character walks to the waiting
        /// spot, claims the chair, waits to be served and ends with state 0 and newGoalTanomu set.
        /// </summary>
        private IEnumerator stateBarber()
        {
            // Every spoken line in this code picks English or Japanese text by Main.English.
            if (Main.English) showTalkText("I'll go to\n the hair saloon");
            else showTalkText("美容院に行きます");

            // The walking speed set here applies to both the server's and the customers' walks in
            // this routine.
            speed = 3f;

            if (type == 44)
            {
                while (true)
                {
                    // When no customer holds the chair, the server goes to waypoint 25, copies its
                    // facing and writes its own index into main.barber2, which the customer later
                    // uses to face the server.
                    if (main.barber == -1)
                    {
                        yield return gotoPos(main2.wayPoints[25].transform.position);
                        transform.rotation = main2.wayPoints[25].transform.rotation;
                        personalSpace();
                        main.barber2 = no;
                    }

                    // Checks for a claimed chair every 2 seconds. A break here returns to the
                    // outer loop, which sends the server back to waypoint 25 only once the chair
                    // is free again.
                    while (true)
                    {
                        if (main.barber != -1)
                        {
                            // Stands next to the chair at waypoint 24, offset by 0.5 along world
                            // -x and 0.2 along world -z.
                            yield return gotoPos(main2.wayPoints[24].transform.position - Vector3.right * 0.5f - Vector3.forward * 0.2f);
                            // gotoPos takes several frames, so the slot can be cleared during the
                            // walk. Checking it again here keeps -1 from being used as an index
                            // into Main.chcc below.
                            if (main.barber == -1)
                            {
                                //割り込まれた
                                break;
                            }
                            personalSpace();
                            LookAtNow(main.barber);

                            // A customer without a HairTicket or HairUndoTicket is told off. After
                            // 3 seconds the slot is reset to -1, which also ends that customer's
                            // wait loop.
                            if (Main.chcc[main.barber].holdItem == null || (Main.chcc[main.barber].holdItem.name != "HairTicket" && Main.chcc[main.barber].holdItem.name != "HairUndoTicket"))
                            {
                                //チケット持ってない
                                if (Main.English) showTalkText("Bought \na ticket first");
                                else showTalkText("先に\nチケット買って");

                                yield return new WaitForSeconds(3);
                                main.barber = -1;
                                break;
                            }

                            if (Main.English) showTalkText("I'll cut hair");
                            else showTalkText("髪を切ります");
                            // The ticket is checked again after the 6-second cut because the
                            // customer's held item may have changed during the wait.
                            yield return new WaitForSeconds(6);

                            // The integer Random.Range excludes its upper bound. A sex 0 customer
                            // gets a hairNo from 1 to 39, any other customer gets 0 to 3, and the
                            // ticket object is destroyed.
                            if (Main.chcc[main.barber].holdItem != null && Main.chcc[main.barber].holdItem.name == "HairTicket")
                            {
                                if (Main.chcc[main.barber].sex == 0)
                                {
                                    Main.chcc[main.barber].hairNo = UnityEngine.Random.Range(1, 40);
                                }
                                else
                                {
                                    Main.chcc[main.barber].hairNo = UnityEngine.Random.Range(0, 4);
                                }
                                Destroy(Main.chcc[main.barber].holdItem);
                            }
                            else if (Main.chcc[main.barber].holdItem != null && Main.chcc[main.barber].holdItem.name == "HairUndoTicket")
                            {
                                // An undo ticket restores the value stored in hairUndoNo and is
                                // consumed in the same way.
                                Main.chcc[main.barber].hairNo = Main.chcc[main.barber].hairUndoNo;
                                Destroy(Main.chcc[main.barber].holdItem);
                            }

                            // The look is rebuilt from the customer's current fields. This call
                            // runs even when neither ticket branch above matched.
                            main.setupHair(main.barber, Main.chcc[main.barber].hairNo, Main.chcc[main.barber].rev, Main.chcc[main.barber].hairColor, Main.chcc[main.barber].eyeColor, Main.chcc[main.barber].megane, Main.chcc[main.barber].cosNo);

                            if (Main.English) showTalkText("complete!");
                            else showTalkText("終わりました");
                            // Both characters greet. The customer is stood up (animator SitDown
                            // and isSitdown both false) and turned toward main.barber2, the
                            // server's index.
                            anim.SetTrigger("Greet");
                            Main.chcc[main.barber].anim.SetBool("SitDown", false);
                            Main.chcc[main.barber].isSitdown = false;
                            Main.chcc[main.barber].anim.SetTrigger("Greet");
                            Main.chcc[main.barber].LookAtNow(main.barber2);
                            if (Main.English) Main.chcc[main.barber].showTalkText("Thanks");
                            else Main.chcc[main.barber].showTalkText("ありがとう");
                            // Clearing the slot releases the seated customer and lets the next
                            // waiting customer claim the chair.
                            main.barber = -1;

                            yield return new WaitForSeconds(3);

                            break;
                        }

                        yield return new WaitForSeconds(2);
                    }
                }
            }

            // Customers first walk to waypoint 23, the waiting spot.
            yield return gotoPos(main2.wayPoints[23].transform.position);

            // Arriving without a hair ticket ends the visit at once, with state 0 and a new goal
            // requested.
            if (holdItem == null || (holdItem.name != "HairTicket" && holdItem.name != "HairUndoTicket"))
            {
                //チケット持ってない
                state = 0;
                newGoalTanomu = true;
                yield break;
            }

            personalSpace();
            // Waiting loop. It re-polls every 3 seconds and leaves if the ticket is gone.
            while (true)
            {
                if (holdItem == null || (holdItem.name != "HairTicket" && holdItem.name != "HairUndoTicket"))
                {
                    break;
                }

                if (main.barber == -1)
                {
                    // Writing its own index into main.barber is the whole handshake. The server
                    // reacts to any value other than -1. The slot is taken before this customer
                    // walks to the chair, so other waiting customers see it as occupied straight
                    // away.
                    main.barber = no;

                    if (Main.English) showTalkText("It's my turn");
                    else showTalkText("順番だ");

                    yield return gotoPos(main2.wayPoints[24].transform.position);

                    transform.rotation = main2.wayPoints[24].transform.rotation;
                    if (Main.English) showTalkText("Please");
                    else showTalkText("お願いします");
                    anim.SetBool("SitDown", true);
                    isSitdown = true;

                    // Polls every frame until the server puts -1 back, either after the cut or
                    // after refusing a customer who has no ticket.
                    while (main.barber != -1)
                    {
                        yield return null;
                    }

                    // Both exits of the wait loop, served or ticket lost, end here with state 0
                    // and a request for a new goal.
                    yield return new WaitForSeconds(0.5f);

                    break;
                }

                yield return new WaitForSeconds(3);
            }
            state = 0;
            newGoalTanomu = true;
        }
        /// <summary>
        /// Waits one frame, then switches to state 40 and requests a new goal.
        /// </summary>
        private IEnumerator stateHoliday()
        {
            yield return null;
            state = 40;
            newGoalTanomu = true;
        }

        /// <summary>
        /// The order of the checks matters. Each early branch either yields break or loops forever,
        /// so later branches only see characters that fell through every earlier one.
        /// </summary>
        private IEnumerator stateFreeTime()
        {
            // Basement characters always go to state 47 first, before any ticket or time check.
            if (inBasement)
            {
                //独房生活者
                state = 47;
                newGoalTanomu = true;
                yield break;
            }

            // Holding a hair ticket sends the character to state 54, and a clothing ticket sends
            // it to state 55 below. Both branches call newGoal() directly instead of only setting
            // newGoalTanomu.
            if (holdItem != null && (holdItem.name == "HairTicket" || holdItem.name == "HairUndoTicket"))
            {
                //チケット持ってたら美容院行く
                state = 54;
                newGoal();
                yield break;
            }

            if (holdItem != null && (holdItem.name == "ClothTicket" || holdItem.name == "ClothUndoTicket"))
            {
                //チケット持ってたら売店行く
                state = 55;
                newGoal();
                yield break;
            }

            // Weekday is day % 7 below 5, with datetime at or above 64800, for types up to 5 other
            // than 4. Weekday mornings, type 4 and types above 5 fall through to the per-type code
            // further down.
            if (main.day % 7 < 5 && main.datetime >= 64800 && type <= 5 && type != 4)
            {
                //平日の放課後
                int amari = UnityEngine.Random.Range(0, 3000);

                if (type == 0 && no == 5 && amari < 1500)
                {
                    state = 35;
                    newGoalTanomu = true;
                    yield break;
                }

                if (amari < 2000)
                {
                    //プールサイド
                    state = 40;
                }
                else
                {
                    //制服になる
                    if (state == 40)
                    {
                        setSchoolUniform();
                        if (Main.English) showTalkText("I changed to uniform");
                        else showTalkText("制服にチェンジ");
                    }

                    if (amari < 2500)
                    {
                        //コンビニ
                        state = 34;
                    }
                    else
                    {
                        //自由行動
                        state = 52;
                    }
                }
                newGoalTanomu = true;
                yield break;
            }
            else if (main.day % 7 == 5 || main.day % 7 == 6)
            {
                //週末
                if (type <= 5 && type != 4)
                {
                    int amari = UnityEngine.Random.Range(0, 3000);

                    if (type == 0 && (no == 5 || no == 16 || no == 31) && amari < 1500)
                    {
                        state = 35;
                        newGoalTanomu = true;
                        yield break;
                    }

                    if (amari < 2000)
                    {
                        //プールサイド
                        state = 40;
                    }
                    else
                    {
                        //制服になる
                        if (state == 40)
                        {
                            setSchoolUniform();
                            if (Main.English) showTalkText("I changed to uniform");
                            else showTalkText("制服にチェンジ");
                        }

                        if (amari < 2500)
                        {
                            //コンビニ
                            state = 34;
                        }
                        else
                        {
                            //自由行動
                            state = 52;
                        }
                    }
                    newGoalTanomu = true;
                    yield break;
                }
            }

            // Clears stackPoint and crouching before the per-type routing.
            stackPoint = 0;
            isCrouch = false;

            // A 1000 in 10000 (10%) roll sends a character with money of at least 150 and hungry
            // above 20 to state 34. Types 45 and 47 are excluded. This check comes before the type
            // 44 branch, so a barber can occasionally go here instead of to state 54.
            if (type != 45 && type != 47 && money >= 150 && hungry > 20f && UnityEngine.Random.Range(0, 10000) < 1000)
            {
                //たまにコンビニ行く
                state = 34;
                newGoalTanomu = true;
                yield break;
            }

            if (type == 44)
            {
                //美容院行く
                state = 54;
                newGoalTanomu = true;
                yield break;
            }

            // Type 47 number 68 goes to state 55, and every other type 47 goes to state 35.
            if (type == 47)
            {
                if (no == 68)
                {
                    //売店行く
                    state = 55;
                    newGoalTanomu = true;
                    yield break;
                }
                else
                {
                    //校舎裏行く
                    state = 35;
                    newGoalTanomu = true;
                    yield break;
                }
            }

            // Each pass picks points[23] with a 10% chance, then points[20] with 10% of the
            // remainder (9% overall), and otherwise an escape position (81%). On caniOS,
            // points[20] is swapped for an escape position. The loop is left only when state
            // changes away from 0 during a walk.
            if (type == 45)
            {
                //トイレ
                while (true)
                {
                    goal = null;
                    goalNo = -1;
                    if (UnityEngine.Random.Range(0, 1000) < 100)
                    {
                        //トイレ
                        goalPos = main.points[23].transform.position;
                    }
                    else if (UnityEngine.Random.Range(0, 1000) < 100)
                    {
                        //トイレ
                        goalPos = main.points[20].transform.position;
                    }
                    else
                    {
                        goalPos = getEscapePos(3f);
                    }

                    if (main.caniOS() && goalPos == main.points[20].transform.position)
                    {
                        goalPos = getEscapePos(3f);
                    }

                    calcPath();
                    isGoal = isGoal2 = false;

                    while (!isGoal && !isGoal2)
                    {
                        if (state != 0) yield break;
                        yield return null;
                    }

                    // The 5 to 10 second stay happens only after a real arrival (isGoal). Every
                    // wait is divided by Main.speed4, so a speed4 of 2 gives 2.5 to 5 seconds.
                    if (isGoal) yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f) / Main.speed4);
                    yield return null;
                }
            }

            // Type 41 walks to points[0]. If that object is named "shop" the character snaps onto
            // it and sits. The routine then ends without changing state.
            if (type == 41)
            {
                //浮浪者
                showTalkText(string.Empty);

                goalNo = -1;
                goal = main.points[0];
                goalPos = goal.transform.position;
                calcPath();
                isGoal = isGoal2 = false;
                while (!isGoal)
                {
                    yield return null;
                }

                if (goal.name == "shop")
                {
                    transform.position = goal.transform.position;
                    transform.rotation = goal.transform.rotation;
                    anim.SetBool("SitDown", true);
                    isSitdown = true;
                }
                yield break;
            }

            // Patrol with no exit. When a walk ends with isGoal2, the same goalPos is retried
            // after 3 to 5 seconds. After a real arrival the character pauses 5 to 15 seconds and
            // picks a new escape position 10 units out.
            if (type == 40)
            {
                //巡回
                while (true)
                {
                    goal = null;
                    goalNo = -1;
                    goalPos = getEscapePos(10f);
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
                        else
                        {
                            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 5f) / Main.speed4);
                        }
                    }
                    yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 15f) / Main.speed4);
                }
            }

            // Types 48 and 46 hand off to state 41, and type 49 to state 42.
            if (type == 48 || type == 46)
            {
                //タバコ吸い
                state = 41;
                newGoalTanomu = true;
                yield break;
            }

            if (type == 49)
            {
                //空き缶蹴り
                state = 42;
                newGoalTanomu = true;
                yield break;
            }

            // Every character still here pauses 1 to 4 seconds, then is marked as arrived and its
            // animator speed is set to 0.
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 4f) / Main.speed4);

            isGoal = true;
            if (anim) anim.SetFloat("speed", 0f);

            // Type 4 loops here forever. It stands up unless the goal is named "nurse". On isGoal2
            // it waits 10 seconds and picks a new goal. At "nurse" it snaps on and sits. The final
            // wait adds an unscaled 2 seconds: with speed4 of 1 it lasts 7 to 17 seconds.
            if (type == 4)
            {
                //保健委員
                while (true)
                {
                    getFreeTimeGoal();
                    calcPath();
                    if (goal && goal.name != "nurse")
                    {
                        anim.SetBool("SitDown", false);
                        anim.SetBool("SitDown2", false);
                    }
                    isGoal = isGoal2 = false;
                    while (!isGoal)
                    {
                        yield return null;

                        if (isGoal2)
                        {
                            yield return new WaitForSeconds(10f / Main.speed4);
                            getFreeTimeGoal();
                            calcPath();
                            isGoal = isGoal2 = false;
                        }
                    }

                    if (goal && goal.name == "nurse")
                    {
                        transform.position = goal.transform.position;
                        transform.rotation = goal.transform.rotation;
                        anim.SetBool("SitDown", true);
                        isSitdown = true;
                    }

                    yield return new WaitForSeconds(2f + UnityEngine.Random.Range(5f, 15f) / Main.speed4);
                }
            }

            // Types 2 to 5 get fixed seats. Type 1 picks one of six chairs from its offset from
            // Main.TeacherStartNo (0 to 5). With any other number, goal keeps whatever value it
            // already had.
            if (type >= 1 && type <= 5)
            {
                //先生
                if (type == 2) goal = GameObject.Find("/School/shopChair");
                else if (type == 3) goal = GameObject.Find("/School/TeacherRoom/Chair (6)");
                else if (type == 4) goal = GameObject.Find("/WayPoint/nurse");
                else if (type == 5) goal = GameObject.Find("/School/TeacherRoom/Chair (7)");
                else
                {
                    if (no == Main.TeacherStartNo) goal = GameObject.Find("/School/TeacherRoom/Chair");
                    if (no == Main.TeacherStartNo + 1) goal = GameObject.Find("/School/TeacherRoom/Chair (1)");
                    if (no == Main.TeacherStartNo + 2) goal = GameObject.Find("/School/TeacherRoom/Chair (2)");
                    if (no == Main.TeacherStartNo + 3) goal = GameObject.Find("/School/TeacherRoom/Chair (3)");
                    if (no == Main.TeacherStartNo + 4) goal = GameObject.Find("/School/TeacherRoom/Chair (4)");
                    if (no == Main.TeacherStartNo + 5) goal = GameObject.Find("/School/TeacherRoom/Chair (5)");
                }
                calcPath();
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                anim.SetBool("typing", false);
                isGoal = isGoal2 = false;
                while (!isGoal && !isGoal2)
                {
                    yield return null;
                }

                // If the walk ends with isGoal2, the teacher heads to its own desk from getMyDesk
                // instead.
                if (isGoal2)
                {
                    //　席に帰る
                    goal = getMyDesk(no);
                    calcPath();
                    isGoal = isGoal2 = false;
                    while (!isGoal && !isGoal2)
                    {
                        yield return null;
                    }
                }

                // The character is snapped onto the seat and set typing only after a real arrival
                // at an object whose name contains "Chair".
                if (isGoal && goal && goal.name.IndexOf("Chair") >= 0)
                {
                    transform.position = goal.transform.position;
                    transform.rotation = goal.transform.rotation;
                    anim.SetBool("SitDown", false);
                    anim.SetBool("SitDown2", false);
                    anim.SetBool("typing", true);
                    isSitdown = true;
                }

                // Types 1, 3 and 5 stay in this loop. Every 7 to 20 seconds they re-seat
                // themselves and roll a remark.
                if (type == 1 || type == 3 || type == 5)
                {
                    //１年・２年・3年　会話
                    while (true)
                    {
                        yield return new WaitForSeconds(UnityEngine.Random.Range(7f, 20f) / Main.speed4);

                        if (isGoal && goal && goal.name.IndexOf("Chair") >= 0)
                        {
                            transform.position = goal.transform.position;
                            transform.rotation = goal.transform.rotation;
                            anim.SetBool("SitDown", false);
                            anim.SetBool("SitDown2", false);
                            anim.SetBool("typing", true);
                            isSitdown = true;
                        }

                        // amari is drawn from [0, 10000). Under 1000 names the top student, 1000
                        // to 1999 names the lowest, and 2000 to 2999 names a club. Anything else
                        // clears the text. When no top student qualifies, a roll under 1000 falls
                        // through to the lowest.
                        int amari = UnityEngine.Random.Range(0, 10000);
                        if (amari < 2000)
                        {
                            //ネタ話し
                            float tc = 5;
                            float tc2 = 10000;
                            int toki = -1;
                            int toki2 = -1;
                            for (int i = 0; i < Main.ch.Count; i++)
                            {
                                if (Main.chcc[i] == null) continue;
                                if (Main.chcc[i].isDead) continue;
                                if (Main.chcc[i].type != 0) continue;

                                if (Main.chcc[i].inteli > tc)
                                {
                                    tc = Main.chcc[i].inteli;
                                    toki = i;
                                }

                                if (Main.chcc[i].inteli < tc2)
                                {
                                    tc2 = Main.chcc[i].inteli;
                                    toki2 = i;
                                }

                            }
                            if (amari < 1000 && toki >= 0)
                            {
                                if (Main.English) showTalkText("The most excllent\n student is\n" + getName(toki));
                                else showTalkText("一番学力優秀なのは\n" + getName(toki) + "さんですね");
                            }
                            else if (toki2 >= 0)
                            {
                                if (Main.English) showTalkText(getName(toki2) + " is\nthe lowest\n academic ability.");
                                else showTalkText("一番学力が低いのは\n" + getName(toki2) + "さんですね");
                            }
                        }
                        else if (amari < 3000)
                        {
                            //部活動
                            int toki = UnityEngine.Random.Range(0, clubNameE.Length);
                            if (Main.English) showTalkText(clubNameE[toki] + " club is\ndoing his best");
                            else showTalkText(clubNameJ[toki] + "部\nがんばってますよ");
                        }
                        else
                        {
                            showTalkText(string.Empty);
                        }
                    }
                }

                // Teachers without the chat loop stop here after sitting down.
                yield break;
            }

            // A female student out of uniform goes to locker "locker" + (no + 1), so number 0 uses
            // locker1. She stands 0.5 in front of it, walking at speed 2.
            if (type == 0 && sex == 0 && !isUniform(no))
            {
                //制服に着替えてくる
                goal = null;
                GameObject locker = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1));
                goalPos = locker.transform.position + locker.transform.forward * 0.5f;
                calcPath();
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                isGoal = isGoal2 = false;
                speed = 2;
                while (!isGoal)
                {
                    yield return null;
                }

                LookAtNow(locker);

                GameObject door = GameObject.Find("/SCHOOL_ALL/lockers/locker" + (no + 1) + "/door");
                // Opens the door by setting its local pose directly. The local pose is reset to
                // zero and identity once she has changed.
                door.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                door.transform.localPosition = new Vector3(0.015f, 0f, 0.523f);

                // Each change step waits 5 / Main.speed4 + 1 seconds, so a speed4 of 5 gives 2
                // seconds. cosNo 4 is shown in between, announced as a bath towel.
                yield return new WaitForSeconds(5 / Main.speed4 + 1f);

                cosNo = 4;
                main.costumeEyeChange(no, cosNo, eyeColor, 0);

                if (Main.English) showTalkText("I changed to bath towel");
                else showTalkText("バスタオルにチェンジ");

                yield return new WaitForSeconds(5 / Main.speed4 + 1f);

                setSchoolUniform();

                if (Main.English) showTalkText("I changed to uniform");
                else showTalkText("制服にチェンジ");

                door.transform.localPosition = Vector3.zero;
                door.transform.localRotation = Quaternion.identity;
            }

            // Male lockers are chosen by number: 2, 7, 14, 22, 30 and 45 map to lockers 1 to 6,
            // and any other number shares locker 7. There is no bath towel step here.
            if (type == 0 && sex == 1 && !isUniform(no))
            {
                //制服に着替えてくる
                goal = null;
                GameObject locker;
                if (no == 2) locker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 1);
                else if (no == 7) locker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 2);
                else if (no == 14) locker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 3);
                else if (no == 22) locker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 4);
                else if (no == 30) locker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 5);
                else if (no == 45) locker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 6);
                else locker = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 7);
                goalPos = locker.transform.position + locker.transform.forward * 0.5f;
                calcPath();
                anim.SetBool("SitDown", false);
                anim.SetBool("SitDown2", false);
                isGoal = isGoal2 = false;
                while (!isGoal)
                {
                    yield return null;
                }

                LookAtNow(locker);

                GameObject door;
                if (no == 2) door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 1 + "/door");
                else if (no == 7) door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 2 + "/door");
                else if (no == 14) door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 3 + "/door");
                else if (no == 22) door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 4 + "/door");
                else if (no == 30) door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 5 + "/door");
                else if (no == 45) door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 6 + "/door");
                else door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker" + 7 + "/door");
                door.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                door.transform.localPosition = new Vector3(0.015f, 0f, 0.523f);

                yield return new WaitForSeconds(5 / Main.speed4 + 1f);

                setSchoolUniform();

                if (Main.English) showTalkText("I changed to uniform");
                else showTalkText("制服にチェンジ");

                door.transform.localPosition = Vector3.zero;
                door.transform.localRotation = Quaternion.identity;
            }

            while (true)
            {
                // While communicating, emotion rises by the frame time, about 1 per second.
                while (isCommunicate)
                {
                    emotion += Time.deltaTime;
                    yield return null;
                }

                // clubNo 103 always goes to state 38. Any other character has a 500 in 10000 (5%)
                // chance of state 38, rolled before the clubNo 100 to 102 check sends that club
                // range to state 39.
                if (clubNo == 103)
                {
                    //天敵
                    state = 38;
                    newGoalTanomu = true;
                    yield break;
                }
                else if (UnityEngine.Random.Range(0, 10000) < 500)
                {
                    state = 38;
                    newGoalTanomu = true;
                    yield break;
                }
                else if (clubNo >= 100 && clubNo <= 102)
                {
                    //いじめっこ
                    state = 39;
                    newGoalTanomu = true;
                    yield break;
                }
                else
                {
                    getFreeTimeGoal();
                    calcPath();
                    anim.SetBool("SitDown", false);
                    anim.SetBool("SitDown2", false);
                    isGoal = isGoal2 = false;

                    float waitTimer = 0f;
                    waitTimer = UnityEngine.Random.Range(5f, 10f);

                    // Leaves the routine as soon as state changes away from 0. On isGoal2 it waits
                    // 10 seconds and picks a fresh goal.
                    while (!isGoal)
                    {
                        if (state != 0) yield break;

                        yield return null;

                        waitTimer -= Time.deltaTime;
                        if (waitTimer <= 0f)
                        {
                            waitTimer = UnityEngine.Random.Range(5f, 10f);
                        }

                        if (isGoal2)
                        {
                            yield return new WaitForSeconds(10f / Main.speed4);
                            getFreeTimeGoal();
                            calcPath();
                            isGoal = isGoal2 = false;
                        }
                    }

                    if (goal && goal.name.IndexOf("Chair") >= 0)
                    {
                        // At its own desk the character sits only if the chair component on the
                        // goal's root is free (reserveNo -1). It then reserves the chair and sits
                        // on the root's pose. Yielding stateGetItemFromDesk runs that routine as a
                        // nested coroutine before this one continues.
                        if (goal == getMyDesk(no))
                        {
                            //席に座った

                            lastSittingChair = goal.transform.root.GetComponent<chair>();
                            if (lastSittingChair != null && lastSittingChair.reserveNo == -1)
                            {
                                lastSittingChair.reserveNo = no;
                                transform.position = goal.transform.root.transform.position;
                                transform.rotation = goal.transform.root.transform.rotation;
                                anim.SetBool("SitDown", true);
                                isSitdown = true;

                                yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f) / Main.speed4);

                                yield return stateGetItemFromDesk();
                            }
                        }
                        else
                        {
                            // At any other chair the character sits, updates its seat and gains 15
                            // emotion. It stays 20 to 50 seconds, counted in frame time.
                            transform.position = goal.transform.position;
                            transform.rotation = goal.transform.rotation;
                            anim.SetBool("SitDown", true);
                            isSitdown = true;

                            updateSeat();

                            emotion += 15f;
                            float sitTime = UnityEngine.Random.Range(20f, 50f) / Main.speed4;
                            if (Main.English) showTalkText("It's fun");
                            else showTalkText("楽しいね");
                            while (sitTime > 0)
                            {
                                yield return null;
                                sitTime -= Time.deltaTime;
                            }
                        }

                        // Only after chair goals, a power below 30 adds a 20-second break.
                        if (power < 30f)
                        {
                            if (Main.English) showTalkText("I take a break");
                            else showTalkText("休憩");

                            yield return new WaitForSeconds(20f / Main.speed4);
                        }
                    }
                    else if (goal && goal.name.IndexOf("Toilet03") >= 0 && goal.transform.position == goalPos)
                    {
                        emotion += 15f;
                        transform.rotation = goal.transform.rotation;
                        transform.position += UnityEngine.Random.Range(-0.1f, 0.1f) * transform.right;
                        personalSpace();
                        yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 30f) / Main.speed4);
                    }
                    else if (goal && goal.name.IndexOf("Bench") >= 0)
                    {
                        //ベンチ
                        for (int i = 0; i < main2.SeaChairsOwn.Length; i++)
                        {
                            if (main2.SeaChairs[i] == goal && main2.SeaChairsOwn[i] < 0)
                            {
                                main2.SeaChairsOwn[i] = no;
                                anim.SetFloat("speed", 0f);
                                anim.SetBool("Crouch", false);
                                isCrouch = false;
                                isSitdown = true;

                                transform.position = goal.transform.position;
                                transform.rotation = goal.transform.rotation;
                                anim.SetBool("SitDown", true);
                                float sitTime = UnityEngine.Random.Range(20f, 50f) / Main.speed4;
                                while (sitTime > 0)
                                {
                                    yield return null;
                                    sitTime -= Time.deltaTime;
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        //会話
                        emotion += 10f;
                        transform.position += UnityEngine.Random.Range(-0.1f, 0.1f) * transform.right;
                        personalSpace();

                        if (goalNo >= 0)
                        {
                            personalSpace();
                            LookAtNow(goalNo);
                            if (UnityEngine.Random.Range(0, 1000) < 300)
                            {
                                anim.SetTrigger("Greet");
                            }
                            else if (UnityEngine.Random.Range(0, 1000) < 300)
                            {
                                anim.SetTrigger("Greet2");
                            }
                        }
                        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f) / Main.speed4);
                    }
                }
                // Yields one frame per pass, so the loop cannot spin without yielding even when no
                // branch waited.
                yield return null;
            }
        }
    }
}
