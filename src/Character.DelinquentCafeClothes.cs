/*
 * Coroutine bodies for four character behaviours, each run through Unity's StartCoroutine: a
 * scripted misbehaviour that may take over one of Main.chcc[2]'s mobiles before sitting at a
 * waypoint, a cafe server that greets, takes and delivers orders, a cafe customer that reserves a
 * chair, orders and eats, and a clothes-shop visit that swaps the costume. Server and customer
 * never call each other; they coordinate only through the customer's cafeState, cafeOrder,
 * cafeTargeted and cafeType fields and its holdItem, which the server fills. Movement follows one
 * pattern throughout: set goal or goalPos, call calcPath, clear isGoal and isGoal2, then yield
 * until one of them is set, with isGoal2 treated as a failed attempt. Waits are divided by
 * Main.speed4, so a larger value shortens them. Finished customer and shop visits set state to 0
 * and newGoalTanomu to true to hand control back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;
namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// After a 2 second pause, character type 48 and character number 63 each go after one
        /// mobile of Main.chcc[2] (index 6 and index 1). The two blocks are separate ifs, so a
        /// character matching both runs both in turn. The path ends at a seat waypoint with
        /// SitDown3 set and isSitdown true, and the coroutine returns without resetting state.
        /// </summary>
        private System.Collections.IEnumerator stateBad()
        {
            Debug.Log("#" + no + " bad State Start");
            yield return new WaitForSeconds(2f);
            showTalkText("");
            // Default speed for characters outside the two special cases; those blocks overwrite
            // it with 3 or 4.
            this.speed = UnityEngine.Random.Range(1f, 2f);
            if (this.type == 48)
            {
                GameObject ob5 = Main.chcc[2].mobiles[6];
                this.speed = 3f;
                // If the character is already riding when this state starts, it first wanders five
                // times to getEscapePos(20f) targets, with random pauses of 0 to 3 seconds divided
                // by Main.speed4.
                if (this.isMobile)
                {
                    this.speed = 4f;
                    this.anim.SetBool("SitDown", true);
                    ob5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                    for (int th = 0; th < 5; th++)
                    {
                        yield return gotoPos(getEscapePos(20f));
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f) / Main.speed4);
                    }
                }
                // Retries until the character ends within 1 unit of the mobile; reaching the
                // path's end or failing both just lead to another attempt after 1 second, so this
                // loop never exits while the mobile stays out of reach.
                for (; ; )
                {
                    goal = ob5;
                    calcPath();
                    isGoal = false;
                    isGoal2 = false;
                    while (!isGoal && !isGoal2)
                        yield return null;
                    if (Vector3.Distance(ob5.transform.position, this.transform.position) < 1f) break;
                    yield return new WaitForSeconds(1f);
                }
                // Takes the mobile only when Main.chcc[2] is not currently riding mobile 6;
                // otherwise the else branch just tells them to get off.
                if (!Main.chcc[2].isMobile || Main.chcc[2].mobileNo != 6)
                {
                    speed = 4f;
                    // The CharacterController is disabled before reparenting so the mobile no
                    // longer moves by itself and follows this transform as a child.
                    ob5.GetComponent<CharacterController>().enabled = false;
                    ob5.transform.SetParent(this.transform);
                    anim.SetBool("SitDown", true);
                    ob5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                    isMobile = true;
                    mobileNo = 6;
                    // main.mobiles maps a mobile index to the number of the character riding it,
                    // and -1 marks it free, as restored when the ride ends.
                    main.mobiles[6] = this.no;
                    // Wheel transforms are looked up by child name and kept in BikeZenrin and
                    // BikeKourin; the names differ per mobile (FrontWheel and BackWheel here,
                    // TireFront and TireBack for mobile 1).
                    BikeZenrin = FindDeep(Main.chcc[2].mobiles[6], "FrontWheel");
                    BikeKourin = FindDeep(Main.chcc[2].mobiles[6], "BackWheel");
                    yield return gotoPos(main2.wayPoints[7].transform.position + new Vector3(-2f, 0f, -2f));
                    // Random.Range with int arguments returns 0 to 9999, so values below 5000 give
                    // exactly even odds of a five-leg detour before returning to the drop-off
                    // point.
                    if (UnityEngine.Random.Range(0, 10000) < 5000)
                    {
                        for (int th = 0; th < 5; th++)
                        {
                            yield return gotoPos(getEscapePos(20f));
                            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f) / Main.speed4);
                        }
                        yield return gotoPos(main2.wayPoints[7].transform.position + new Vector3(-2f, 0f, -2f));
                    }
                    // The ride ends at the drop-off point: the mobile is unparented and the riding
                    // slot freed.
                    ob5.transform.parent = null;
                    isMobile = false;
                    // mobileNo is read before it is reset, so the slot cleared is the one set when
                    // the ride began.
                    main.mobiles[mobileNo] = -1;
                    mobileNo = -1;
                }
                else
                {
                    isMobile = false;
                    mobileNo = -1;
                    // The mobile is left alone here; the character clears its own riding flags and
                    // calls LookAtNow(2) before and after its line of speech.
                    personalSpace();
                    LookAtNow(2);
                    if (Main.English) showTalkText("Get Off!"); else showTalkText("降りろ!");
                    yield return new WaitForSeconds(4f / Main.speed4);
                    LookAtNow(2);


                }
            }
            if (no == 63)
            {
                // Same sequence as the type 48 block, but for mobile index 1, with a fixed seat
                // offset, its own wheel names and waypoint 17 as the drop-off point.
                GameObject ob5 = Main.chcc[2].mobiles[1];
                this.speed = 3f;
                if (this.isMobile)
                {
                    this.speed = 4f;
                    this.anim.SetBool("SitDown", true);
                    ob5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                    for (int th = 0; th < 5; th++)
                    {
                        yield return gotoPos(getEscapePos(20f));
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f) / Main.speed4);
                    }
                }
                for (; ; )
                {
                    goal = ob5;
                    calcPath();
                    isGoal = false;
                    isGoal2 = false;
                    while (!isGoal && !isGoal2)
                        yield return null;
                    if (Vector3.Distance(ob5.transform.position, this.transform.position) < 1f) break;
                    yield return new WaitForSeconds(1f);
                }
                if (!Main.chcc[2].isMobile || Main.chcc[2].mobileNo != 1)
                {
                    speed = 4f;
                    ob5.GetComponent<CharacterController>().enabled = false;
                    ob5.transform.SetParent(this.transform);
                    anim.SetBool("SitDown", true);
                    // Unlike mobile 6, this mobile also gets an explicit local position so it sits
                    // at a fixed offset under the rider.
                    ob5.transform.localPosition = new Vector3(0f, 0.246f, -0.058f);
                    ob5.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                    isMobile = true;
                    mobileNo = 1;
                    main.mobiles[1] = this.no;

                    BikeZenrin = FindDeep(Main.chcc[2].mobiles[1], "TireFront");
                    BikeKourin = FindDeep(Main.chcc[2].mobiles[1], "TireBack");

                    yield return gotoPos(main2.wayPoints[17].transform.position + new Vector3(-2f, 0f, -2f));
                    if (UnityEngine.Random.Range(0, 10000) < 5000)
                    {
                        for (int th = 0; th < 5; th++)
                        {
                            yield return gotoPos(getEscapePos(20f));
                            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f) / Main.speed4);
                        }
                        yield return gotoPos(main2.wayPoints[17].transform.position + new Vector3(-2f, 0f, -2f));
                    }
                    ob5.transform.parent = null;
                    isMobile = false;
                    main.mobiles[mobileNo] = -1;
                    mobileNo = -1;

                }
                else
                {
                    isMobile = false;
                    mobileNo = -1;
                    personalSpace();
                    LookAtNow(2);
                    if (Main.English) showTalkText("Get Off!"); else showTalkText("降りろ!");
                    yield return new WaitForSeconds(4f / Main.speed4);
                    LookAtNow(2);
                }

            }
            // Final seat is waypoint 7 by default, or 17 or 18 for type 46 depending on model; any
            // other model value keeps waypoint 7.
            GameObject ob8 = main2.wayPoints[7];
            if (type == 46 && model == 0) ob8 = main2.wayPoints[17];
            if (type == 46 && model == 1) ob8 = main2.wayPoints[18];
            yield return gotoPos(ob8.transform.position);
            // After walking, rotation and position are snapped to the waypoint so the sitting pose
            // lines up exactly with it.
            transform.rotation = ob8.transform.rotation;
            transform.position = ob8.transform.position;
            anim.SetBool("SitDown3", true);
            isSitdown = true;
        }
        /// <summary>
        /// Runs forever once started: the server walks to a chair of its own kind, then every 0.2
        /// seconds scans all characters, greeting arrivals and departures (kind 0 only) and serving
        /// waiting orders one at a time, since each serve runs inline inside the scan.
        /// </summary>
        private System.Collections.IEnumerator stateCafeMaid()
        {
            yield return new WaitForSeconds(2f);
            // maidType 0 uses chairs and customers of type 0 with main.CafeFood; maidType 1
            // (characters 66 and 5) uses type 1 with main.CafeFood2.
            int maidType = 0;
            if (no == 66) maidType = 1;
            if (no == 5) maidType = 1;
            showTalkText("");
            this.speed = UnityEngine.Random.Range(2.5f, 3.5f);
            for (; ; )
            {
                for (; ; )
                {
                    // Random picks repeat until a chair of the matching type comes up; with no
                    // such chair in main.CafeChair this loop never ends and never yields.
                    goal = main.CafeChair[UnityEngine.Random.Range(0, main.CafeChair.Length)];
                    if (maidType == 0 && goal.GetComponent<chair>().type == 0) break;
                    if (maidType == 1 && goal.GetComponent<chair>().type == 1) break;
                }
                goalNo = -1;
                // goalBias is the offset from the current position to getEscapePos(1.5f); the
                // whole chair pick is redone each time the walk ends in isGoal2.
                goalBias = getEscapePos(1.5f) - transform.position;
                calcPath();
                isGoal = false;
                isGoal2 = false;
                while (!isGoal && !isGoal2) yield return null;
                if (isGoal) break;
                yield return null;
            }
            dropBag();
            // Taking the chair's rotation gives the server its fixed facing for the rest of the
            // coroutine.
            this.transform.rotation = goal.transform.rotation;
            personalSpace();
            for (; ; )
            {
                yield return new WaitForSeconds(.2f);
                // The same index th is used with both Main.ch and Main.chcc, so both lists are
                // read in step; null entries in Main.ch are skipped.
                for (int th = 0; th < Main.ch.Count; th++)
                {
                    isGoal = true;
                    if (Main.ch[th] == null) continue;
                    if (maidType == 0)
                    {
                        // cafeState 1 is set by a customer once it has reserved a chair; a
                        // greeting within 5 units moves it to 2, the same state the customer sets
                        // itself after ordering.
                        if (Main.chcc[th].cafeState == 1)
                        {
                            float ds2 = Vector3.Distance(Main.ch[th].transform.position, this.transform.position);
                            if (ds2 <= 5f)
                            {
                                if (Main.English)
                                {
                                    if (Main.chcc[th].sex == 0)
                                    {
                                        showTalkText("Welcome home, Mistress!");

                                    }
                                    else showTalkText("Welcome home, Master!");
                                }
                                else
                                {
                                    if (Main.chcc[th].sex == 0)
                                    {
                                        showTalkText("お帰りなさいませ\nお嬢様");

                                    }
                                    else showTalkText("お帰りなさいませ\nご主人様");
                                }
                                LookAtNow(th);
                                anim.SetTrigger("Greet");
                                Main.chcc[th].cafeState = 2;
                                yield return new WaitForSeconds(1f + 2f / Main.speed4);
                                showTalkText("");
                            }
                        }
                        // cafeState 4 is set by a customer after eating; the 1 to 5 unit band
                        // greets it on the way out and marks it 5 so it is greeted only once.
                        if (Main.chcc[th].cafeState == 4)
                        {
                            float ds2 = Vector3.Distance(Main.ch[th].transform.position, this.transform.position);
                            if (ds2 >= 1f && ds2 <= 5f)
                            {
                                if (Main.English) showTalkText("Thank you \nfor\n coming today."); else showTalkText("行って\nらっしゃいませ!");
                                LookAtNow(th);
                                anim.SetTrigger("Greet");
                                Main.chcc[th].cafeState = 5;
                                yield return new WaitForSeconds(1f + 3f / Main.speed4);
                                showTalkText("");
                            }
                        }
                    }
                    // Serving needs a matching cafeType, a non-empty order, no server already
                    // claiming it (cafeTargeted -1) and cafeState 2; writing this server's number
                    // into cafeTargeted claims it, so other servers skip it.
                    if ((maidType == 0 && Main.chcc[th].cafeType == 0) || (maidType == 1 && Main.chcc[th].cafeType == 1))
                    {
                        if (Main.chcc[th].cafeOrder != "" && Main.chcc[th].cafeTargeted == -1 && Main.chcc[th].cafeState == 2)
                        {
                            Main.chcc[th].cafeTargeted = this.no;

                            // Walks to the customer, retrying after a pause whenever the walk ends
                            // in isGoal2; any change of cafeState away from 2 abandons the
                            // approach, both during the wait and after it.
                            for (; ; )
                            {
                                goal = null;
                                goalPos = Main.ch[th].transform.position;
                                goalBias = Main.ch[th].transform.forward;
                                calcPath();
                                isGoal = false;
                                isGoal2 = false;
                                while (!isGoal && !isGoal2)
                                {
                                    if (Main.chcc[th].cafeState != 2) break;
                                    yield return new WaitForSeconds(.1f);
                                }
                                if (Main.chcc[th].cafeState != 2) break;
                                if (isGoal && !isGoal2) break;
                                yield return new WaitForSeconds(1f + 1f / Main.speed4);
                            }
                            // On abandon, the claim is released only if it still holds this
                            // server's number, so a newer claim by another server is kept.
                            if (Main.chcc[th].cafeState != 2)
                            {
                                if (Main.chcc[th].cafeTargeted == this.no) Main.chcc[th].cafeTargeted = -1;
                                isGoal = true;
                            }
                            else
                            {
                                personalSpace();
                                // The order dialogue only shows text and waits; the customer's
                                // cafeOrder string is echoed back as it is.
                                if (Main.English) showTalkText("Are you ready\n to order?"); else showTalkText("オーダーを\nお聞きします");
                                LookAtNow(th);
                                yield return new WaitForSeconds(1f + 2f / Main.speed4);
                                if (Main.English) showTalkText(Main.chcc[th].cafeOrder + "\nSure"); else showTalkText(Main.chcc[th].cafeOrder + "\nですね");
                                yield return new WaitForSeconds(1f + 1f / Main.speed4);
                                if (Main.English) showTalkText("I’ll be \nright back\n with it"); else showTalkText("少々\nお待ちください");
                                anim.SetTrigger("Greet");
                                yield return new WaitForSeconds(1f + 1f / Main.speed4);
                                showTalkText("");
                                // The menu is searched for the entry whose GameObject name equals
                                // the order; that entry decides both where the server walks and
                                // which prefab is loaded.
                                int foodCount = main.CafeFood.Length;
                                if (maidType == 1) foodCount = main.CafeFood2.Length;
                                for (int th2 = 0; th2 < foodCount; th2++)
                                {
                                    if (Main.chcc[th].cafeState == 0) break;
                                    if ((maidType == 0 && main.CafeFood[th2].name == Main.chcc[th].cafeOrder) ||
                                        (maidType == 1) && main.CafeFood2[th2].name == Main.chcc[th].cafeOrder)
                                    {
                                        // Walks to the menu item's scene object, giving up if the
                                        // order is cleared or cafeState leaves 2.
                                        for (; ; )
                                        {
                                            if (maidType == 0)
                                                goal = main.CafeFood[th2];
                                            else
                                                goal = main.CafeFood2[th2];
                                            calcPath();
                                            isGoal = false;
                                            isGoal2 = false;
                                            while (!isGoal && !isGoal2)
                                            {
                                                if (Main.chcc[th].cafeOrder == "") break;
                                                if (Main.chcc[th].cafeState != 2) break;
                                                yield return new WaitForSeconds(.1f);
                                            }
                                            if (Main.chcc[th].cafeOrder == "") break;
                                            if (Main.chcc[th].cafeState != 2) break;
                                            if (isGoal && !isGoal2) break;
                                        }
                                        if (Main.chcc[th].cafeOrder == "") break;
                                        if (Main.chcc[th].cafeState != 2) break;

                                        // Snaps onto the food object's position before picking the
                                        // item up.
                                        this.transform.position = goal.transform.position;
                                        LookAtNow(goal);
                                        GameObject ob4;

                                        // The prefab path is built from the menu name, under
                                        // foods/ for kind 0 and fastFood/ for kind 1.
                                        if (maidType == 0)
                                            ob4 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("foods/" + main.CafeFood[th2].name));
                                        else
                                            ob4 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("fastFood/" + main.CafeFood2[th2].name));
                                        if (ob4 == null) break;
                                        // Removing the (Clone) suffix Unity adds makes the item's
                                        // name equal the order string, which the customer compares
                                        // against holdItem.name.
                                        ob4.name = ob4.name.Replace("(Clone)", "");
                                        holdItem = ob4;
                                        this.itemEquipRightHand(holdItem);
                                        yield return new WaitForSeconds(1f / Main.speed4);

                                        // Carries the item back to the customer with the same
                                        // retry and abandon rules as the first approach.
                                        for (; ; )
                                        {
                                            goal = null;
                                            goalPos = Main.ch[th].transform.position;
                                            goalBias = Main.ch[th].transform.forward;
                                            calcPath();
                                            isGoal = false;
                                            isGoal2 = false;
                                            while (!isGoal && !isGoal2)
                                            {
                                                if (Main.chcc[th].cafeOrder == "") break;
                                                if (Main.chcc[th].cafeState != 2) break;
                                                yield return new WaitForSeconds(.1f);
                                            }
                                            if (Main.chcc[th].cafeOrder == "") break;
                                            if (Main.chcc[th].cafeState != 2) break;
                                            if (isGoal && !isGoal2) break;
                                            yield return new WaitForSeconds(1f / Main.speed4);
                                        }
                                        // If the order was cleared or cafeState moved away from 2
                                        // during the trip, the carried item is destroyed and
                                        // serving ends.
                                        if (Main.chcc[th].cafeOrder == "" || Main.chcc[th].cafeState != 2)
                                        {
                                            //落とす
                                            UnityEngine.Object.Destroy(holdItem);
                                            this.holdItem = null;
                                            isItemHave = -1;
                                            break;
                                        }
                                        if (Main.English) showTalkText("Here’s \nyour order"); else showTalkText("お待たせしました");
                                        LookAtNow(th);
                                        anim.SetTrigger("Greet");
                                        yield return new WaitForSeconds(1f + 1f / Main.speed4);
                                        // The item is handed over only into an empty hand;
                                        // otherwise it is destroyed. The customer's stateCafe loop
                                        // reacts as soon as its holdItem becomes non-null.
                                        if (Main.chcc[th].holdItem == null)
                                        {
                                            Main.chcc[th].holdItem = this.holdItem;
                                            Main.chcc[th].isItemHave = isItemHave;
                                            Main.chcc[th].itemEquipRightHand(Main.chcc[th].holdItem);
                                            // For the character at playerNo the server completes
                                            // the payment itself: 150 taken, order cleared,
                                            // cafeState 3. For anyone else the server only earns
                                            // 30, and the customer's stateCafe charges its own 150
                                            // when it sees the item.
                                            if (th == this.playerNo)
                                            {
                                                if (Main.English) Main.chcc[th].pointText("-$1.5", Color.red);
                                                else Main.chcc[th].pointText("-150円", Color.red);
                                                Main.chcc[th].money -= 150;
                                                Main.chcc[th].cafeOrder = "";
                                                playSound(main.se11);
                                                Main.chcc[th].cafeState = 3;
                                                if (Main.English) Main.chcc[th].showTalkText("Thanks"); else Main.chcc[th].showTalkText("ありがとう");
                                                Main.chcc[th].anim.SetTrigger("Greet");
                                            }
                                            else
                                            {
                                                this.money += 30;
                                            }
                                        }
                                        else
                                        {//落とす
                                            UnityEngine.Object.Destroy(holdItem);
                                        }
                                        // The server's own references are cleared in both
                                        // branches, so the handed-over or destroyed item is no
                                        // longer tracked here.
                                        this.holdItem = null;
                                        isItemHave = -1;

                                        goal = null;
                                        // Steps back a short way to getEscapePos(.6f), stopping
                                        // early if the customer's cafeState falls to 0.
                                        goalPos = getEscapePos(.6f);
                                        calcPath();
                                        isGoal = false;
                                        isGoal2 = false;
                                        while (!isGoal && !isGoal2)
                                        {
                                            if (Main.chcc[th].cafeState == 0) break;
                                            yield return null;
                                        }
                                        if (Main.chcc[th].cafeState == 0) break;
                                        LookAtNow(th);
                                        // Kind 0 servers then run stateHeartAttack for that
                                        // character and resume scanning only after it completes.
                                        if (maidType == 0)
                                        {
                                            yield return StartCoroutine(stateHeartAttack(th));
                                        }
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }

        }
        /// <summary>
        /// Customer flow: check money and hunger, reserve a free chair, walk and sit, order a
        /// random menu item, then wait for an item in hand and either pay and eat or reject it and
        /// wait again.
        /// </summary>
        private System.Collections.IEnumerator stateCafe()
        {
            // 150 is the price charged below; with less money, or with hunger under 10, the visit
            // is skipped at once.
            if (this.money < 150)
            {
                if (Main.English) showTalkText("Not enough money"); else showTalkText("お金がない");
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            if (hungry < 10f)
            {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            yield return new WaitForSeconds(2f);
            showTalkText("");

            // The shared cafe fields are reset before any reservation so servers see this
            // character as not yet in the cafe.
            cafeOrder = "";
            cafeState = 0;
            cafeTargeted = -1;
            speed = UnityEngine.Random.Range(2.5f, 3.5f);
            chair ch2 = null;
            int i;
            // Up to 100 random picks look for a chair with reserveNo -1; picks can repeat, so a
            // free chair may be missed, and i reaching 100 means none was found.
            for (i = 0; i < 100; i++)
            {
                goal = main.CafeChair[UnityEngine.Random.Range(0, main.CafeChair.Length)];
                ch2 = goal.GetComponent<chair>();
                if (ch2.reserveNo == -1) break;
            }
            if (i >= 100)
            {
                state = 0;
                newGoalTanomu = true;
                cafeState = 0;
                cafeOrder = "";
                cafeTargeted = -1;
                yield break;
            }
            // Reserving writes this character's number; cafeState 1 then lets a kind 0 server
            // greet it, and cafeType copied from the chair decides which kind of server and which
            // menu apply.
            ch2.reserveNo = no;
            cafeState = 1;
            cafeType = ch2.type;
            calcPath();
            isGoal = false;
            isGoal2 = false;
            // Unlike the server's loops, this one yields before checking, and isGoal2 abandons the
            // visit and frees the chair.
            while (!isGoal)
            {
                yield return null;
                if (isGoal2)
                {
                    state = 0;
                    newGoalTanomu = true;

                    ch2.reserveNo = -1;
                    cafeState = 0;
                    cafeOrder = "";
                    cafeTargeted = -1;
                    yield break;
                }
            }
            if (goal == null)
            {
                anim.SetBool("SitDown", false);
                state = 0;
                newGoalTanomu = true;
                ch2.reserveNo = -1;
                cafeState = 0;
                cafeOrder = "";
                cafeType = ch2.type;
                cafeTargeted = -1;
                yield break;
            }
            if (ch2 != null)
            {
                // Checks that the chair's reservation still holds this character's number;
                // otherwise the cafe fields are cleared, the sitting flag is dropped and the
                // coroutine ends.
                if (ch2.reserveNo != no)
                {
                    ch2.reserveNo = -1;
                    cafeState = 0;
                    cafeOrder = "";
                    cafeTargeted = -1;
                    anim.SetBool("SitDown", false); yield break;
                }
            }
            // Anything already held is dropped so the later wait on holdItem only ends when a
            // server hands something over.
            if (holdItem != null)
            {
                ItemDrop();
            }
            this.transform.position = goal.transform.position;
            this.transform.rotation = goal.transform.rotation;
            anim.SetBool("SitDown", true);
            anim.SetFloat("speed", 0f);
            anim.SetBool("Crouch", false); isCrouch = false;
            isSitdown = true;
            // For sex 1 the seat position is moved 0.2 units back along the new facing.
            if (sex == 1) this.transform.position = goal.transform.position - this.transform.forward * 0.2f;
            if (Main.English) showTalkText("Excuse me"); else showTalkText("注文お願いします");
            yield return new WaitForSeconds(1f + 2f / Main.speed4);
            //注文する
            if(cafeType == 0)
            {
                // The order is the name of a random GameObject from the menu matching cafeType.
                cafeOrder = main.CafeFood[UnityEngine.Random.Range(0, main.CafeFood.Length)].name;
            }
            else
            {
                cafeOrder = main.CafeFood2[UnityEngine.Random.Range(0, main.CafeFood2.Length)].name;
            }
            // Each pass announces the order and sets cafeState 2, the state servers look for; a
            // wrong item leads to another pass with the same order.
            for (; ; )
            {
                string cafeOrder2 = cafeOrder;
                // Five burger names get Japanese display text; any other name is shown as it is.
                if (Main.English == false)
                {
                    if (cafeOrder == "burger")
                        cafeOrder2 = "バーガー";
                    if (cafeOrder == "cheese_burger")
                        cafeOrder2 = "チーズバーガー";
                    if (cafeOrder == "double_burger")
                        cafeOrder2 = "ダブルバーガー";
                    if (cafeOrder == "double_cheese_burger")
                        cafeOrder2 = "ダブルチーズ\nバーガー";
                    if (cafeOrder == "fish_burger")
                        cafeOrder2 = "フィッシュ\nバーガー";
                }
                if (Main.English) showTalkText("I'd like\n the " + cafeOrder); else showTalkText(cafeOrder2 + "\nを頂戴");
                cafeState = 2;
                // Waits frame by frame, with no timeout, until something is in hand.
                for (; ; )
                {
                    yield return null;
                    if (holdItem != null) break;
                }

                // If the server already completed payment (the player case sets cafeState 3), the
                // loop ends without paying again.
                if (cafeState != 2) break;


                // Matching relies on the server having stripped (Clone) from the instantiated
                // item's name.
                if (holdItem && holdItem.name ==cafeOrder)
                {
                    cafeOrder = "";
                    cafeState = 3;
                    if (Main.English) pointText("-$1.5", Color.red); else pointText("-150円", Color.red);
                    money -= 150;
                    playSound(main.se11);
                    if (Main.English) showTalkText("Thanks"); else showTalkText("ありがとう");
                    anim.SetTrigger("Greet");
                    yield return new WaitForSeconds(2f);
                    anim.SetTrigger("Eat");
                    yield return new WaitForSeconds(2f);
                    EatOrDrinkSound();
                    yield return new WaitForSeconds(4f);
                    UnityEngine.Object.Destroy(holdItem);
                    this.holdItem = null;
                    isItemHave = -1;
                    yield return new WaitForSeconds(1f);
                    if (Main.English) showTalkText("Good"); else showTalkText("おいしかった");
                    // Eating changes stats: hunger falls by 50 and stops at 0 (35 becomes 0),
                    // power and hp rise by 30 capped at 100 and hpMax, and emotion rises by 30
                    // with no cap here.
                    this.emotion += 30f;
                    this.hungry -= 50f;

                    if (hungry < 0f)
                        hungry = 0f;
                    pointText("-50hungry", Color.white);
                    this.power += 30f;
                    if (power > 100f) power = 100f;
                    this.hp += 30f;
                    if (hp > hpMax) hp = hpMax;

                    yield return new WaitForSeconds(1f + 5f / Main.speed4);
                    // cafeState 4 lets a kind 0 server say goodbye during the following wait.
                    cafeState = 4;
                    yield return new WaitForSeconds(1f + 2f / Main.speed4);
                    break;
                }
                else
                {
                    //間違えた
                    holdItem.name = "tray";
                    // The wrong item has just been renamed tray, so it no longer matches any order
                    // name once dropped.
                    yield return new WaitForSeconds(1f / Main.speed4);
                    if (Main.English) showTalkText("I don't think\n I ordered this."); else showTalkText("注文と違う!");
                    yield return new WaitForSeconds(1f + 2f / Main.speed4);
                    yield return StartCoroutine(ItemDrop(true));
                    yield return new WaitForSeconds(1f + 2f / Main.speed4);
                    // Clearing cafeTargeted lets any matching server claim the order again on the
                    // next pass.
                    cafeTargeted = -1;
                }
            }
            // The chair is freed here on the normal path out of the order loop.
            ch2.reserveNo = -1;
            state = 0;
            newGoalTanomu = true;
        }
        /// <summary>
        /// Clothes-shop visit: character 68 takes the clerk's place, while everyone else needs a
        /// ClothTicket or ClothUndoTicket in hand, waits until main.clothes is free, changes
        /// costume and frees it again.
        /// </summary>
        private System.Collections.IEnumerator stateClothes()
        {
            if (Main.English)
                showTalkText("I'll go to\n the clotes store");
            else
                showTalkText("洋服屋に行きます");
            this.speed = 3f;
            // Character 68 registers itself in main.clothes2 at waypoint 27 facing 180 degrees and
            // ends without resetting state, so it stays there.
            if(this.no == 68)
            {
                yield return gotoPos(main2.wayPoints[27].transform.position);
                Main.ch[this.no].transform.rotation = Quaternion.Euler(0, 180, 0); ;
                main.clothes2 = this.no;
                yield break;
            }
            yield return gotoPos(main2.wayPoints[26].transform.position);
            // Arriving without either ticket ends the visit.
            if (this.holdItem == null || (this.holdItem.name != "ClothTicket" && this.holdItem.name != "ClothUndoTicket"))
            {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            this.personalSpace();
            // main.clothes holds the number of the character being served, -1 when free; waiting
            // characters poll it once a second and leave if their ticket is gone.
            for (; ; )
            {
                if (this.holdItem == null || (this.holdItem.name != "ClothTicket" && this.holdItem.name != "ClothUndoTicket")) break;
                if (main.clothes == -1)
                {
                    main.clothes = this.no;
                    if (Main.English)
                        this.showTalkText("It's my turn");
                    else
                        this.showTalkText("順番だ");
                    yield return gotoPos(main2.wayPoints[28].transform.position);
                    Ticket tt = holdItem.GetComponent<Ticket>();
                    // A held item without a Ticket component counts as ticket number 0, the random
                    // case.
                    int ticketNo = 0;
                    if (tt != null) ticketNo = tt.no;
                    if(ticketNo == 0)
                    {
                        // For sex 0 the roll over 0 to 47 is repeated until it falls outside 13 to
                        // 29, leaving 31 possible costumes (0 to 12 and 30 to 47); otherwise the
                        // range is 0 to 10.
                        if(this.sex == 0)
                        {
                            for(;;)
                            {
                                this.cosNo =　UnityEngine.Random.Range(0, 48);
                                if (cosNo < 13 || cosNo >= 30) break;
                            }
                        }
                        else
                        {
                            this.cosNo = UnityEngine.Random.Range(0, 11);
                        }

                    }
                    else
                    {
                        // Non-zero tickets map to a costume through main.getTicket2CosNo with the
                        // character's model.
                        this.cosNo = main.getTicket2CosNo(ticketNo, this.model);
                    }

                    if (this.holdItem != null) UnityEngine.Object.Destroy(this.holdItem);
                    // setupHair reapplies the look with the current hair, eye and glasses settings
                    // plus the new cosNo.
                    main.setupHair(this.no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
                    if (Main.English)
                        this.showTalkText("good");
                    else
                        this.showTalkText("いい感じ");
                    // If a clerk registered in main.clothes2, it turns to the served character and
                    // greets it.
                    if (main.clothes2 != -1)
                    {
                        Main.chcc[main.clothes2].LookAtNow(main.clothes);
                        Main.chcc[main.clothes2].anim.SetTrigger("Greet");
                        Main.chcc[main.clothes2].LookAtNow(main.clothes);
                        if (Main.English)
                            Main.chcc[main.clothes2].showTalkText("Looks good\non you");
                        else
                            Main.chcc[main.clothes2].showTalkText("似合います");
                    }
                    // Releasing the slot lets the next waiting character take its turn on its next
                    // poll.
                    main.clothes = -1;
                    break;
                }
                yield return new WaitForSeconds(1f);
            }
            this.state = 0;
            newGoalTanomu = true;
            yield break;
        }
    }
}
