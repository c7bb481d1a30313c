/*
 * Runs coroutine states for everyday errands: buying and eating food, two toilet routines,
 * following another character, standing by a caller, and wandering the library or council room. It
 * also holds gotoPos, a retrying walk that stateSea yields on. Movement uses one handshake: set
 * goal, goalNo or goalPos, call calcPath when a new path is needed, clear isGoal and isGoal2, and
 * poll until one is true. Shared seats and stalls are claimed by writing this character's index no
 * into owner slots that hold -1 when free. Most handlers end by setting state, usually 0, and
 * raising newGoalTanomu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Buy-and-eat errand. It eats held food if there is any. Otherwise it checks money (at
        /// least 120) and hunger (at least 15), sometimes diverts to stateCafe, and walks toward
        /// the shop, waiting for arrival without setting a goal or calling calcPath here. It then
        /// pays the shopkeeper Main.shopperNo 120, takes a random food, and eats it at a seat
        /// chosen by getSeat.
        /// </summary>
        private IEnumerator stateGotoShop() {
            if (holdItem != null && isFoods (holdItem)) {
                // Yielding the enumerator directly makes Unity run eatFood to completion before
                // this coroutine continues. holdItem and state are reset only if the character
                // survived.
                yield return eatFood ();
                if (!isDead) {
                    if (Main.English) {
                        showTalkText ("Gochisosama!");
                    } else {
                        showTalkText ("ごちそうさま！");
                    }
                    holdItem = null;
                    state = 0;
                    newGoalTanomu = true;
                }
                yield break;
            }
            if (money < 120) {
                if (Main.English) {
                    showTalkText ("no enough money.");
                } else {
                    showTalkText ("お金がない");
                }
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            if (hungry < 15) {
                if (Main.English) {
                    showTalkText ("I'm not hungry.");
                } else {
                    showTalkText ("お腹すいてない");
                }
                state = 0;
                newGoalTanomu = true;
                yield break;
            }

            // Only the random part is divided by Main.speed4. A roll of 6 with speed4 at 2 waits 1
            // + 3 = 4 s.
            yield return new WaitForSeconds (1.0f + Random.Range (0f, 8f) / Main.speed4);
            // 40% of the time, with at least 150 money, the errand becomes a cafe visit. State is
            // GOTO_CAFE for the nested stateCafe and is set back to 0 afterwards.
            if (Random.Range (0, 10000) < 4000 && money >= 150) {
                state = (int)STATE.GOTO_CAFE;
                yield return StartCoroutine (stateCafe ());
                state = 0;
                newGoalTanomu = true;
                yield break;
            }

            emotion += 10;

            anim.SetBool ("SitDown", false);
            anim.SetBool ("SitDown2", false);
            // Waits for any SitDown animation still playing to finish before walking off.
            while (isAnime ("SitDown")) {
                yield return null;
            }
            isGoal =
                isGoal2 = false;
            if (Main.English) {
                showTalkText ("I need to \nhurry to the store");
            } else {
                showTalkText ("購買に急げ");
            }
            // Hunger dropping below 15 during the walk cancels the errand.
            while (!isGoal) {
                if (hungry < 15) {
                    state = 0;
                    newGoalTanomu = true;
                    yield break;
                }
                yield return null;
            }
            transform.rotation = goal.transform.rotation;
            personalSpace ();

            // A dead shopkeeper cancels the errand. Otherwise the character waits until the
            // shopkeeper is within 2 units of the shop. It gives up after 120 s of accumulated
            // Time.deltaTime, or if the shopkeeper dies meanwhile.
            if (Main.chcc [Main.shopperNo].isDead) {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            float waitTimer = 0;
            while (Vector3.Distance (Main.ch [Main.shopperNo].transform.position, shop.transform.position) > 2.0f) {
                yield return null;
                waitTimer += Time.deltaTime;
                if (waitTimer > 120 || Main.chcc [Main.shopperNo].isDead) {
                    state = 0;
                    newGoalTanomu = true;
                    yield break;
                }
            }

            //手を持って無い場合
            if (holdItem != null) {
                //持ってたアイテム置く
                ItemDrop ();
            }
            // Waits for the shopkeeper's own Greet animation to end before ordering, then triggers
            // a new Greet on the shopkeeper.
            LookAtNow (Main.shopperNo);
            while (Main.chcc [Main.shopperNo].isAnime ("Greet")) {
                yield return null;
            }
            if (Main.English) {
                showTalkText ("I’ll take this.");
            } else {
                showTalkText ("これください");
            }
            emotion += 10;
            Main.chcc [Main.shopperNo].emotion += 10;
            Main.chcc [Main.shopperNo].anim.SetTrigger ("Greet");
            yield return new WaitForSeconds (Random.Range (1f, 3f) / Main.speed4);
            playSound (main.se11);
            // The full 120 moves from buyer to shopkeeper, and both sides' emotion rose by 10 just
            // before.
            Main.chcc [Main.shopperNo].money += 120;//お釣りがない
            money -= 120;

            //ランダムで変える
            int foodNo = 0;
            // Draws random indices into foods until isBuyFood accepts one.
            while (true) {
                foodNo = Random.Range (0, foods.Length);
                if (isBuyFood (foodNo)) {
                    break;
                }
            }
            //持たせる
            GameObject ob =
                Instantiate ((GameObject)Resources.Load ("foods/" + foods [foodNo]), shop.transform.position + Vector3.up * 0.5f, Quaternion.identity);
            ob.name = ob.name.Replace ("(Clone)", string.Empty);
            itemEquipRightHand (ob);
            holdItem = ob;

            //席を探す
            getSeat ();
            calcPath ();
            isGoal =
                isGoal2 = false;
            while (!isGoal) {//たどり着いてない
                yield return null;
            }
            transform.position = goal.transform.position;
            transform.rotation = goal.transform.rotation;
            anim.SetBool ("SitDown", true);
            isSitdown = true;
            while (isAnime ("SitDown")) {
                yield return null;
            }

            // These waits are not divided by Main.speed4. From sitting down to the closing line
            // they add up to 34 s at any game speed.
            yield return new WaitForSeconds (10);
            if (Main.English) {
                showTalkText ("Itadakimasu!");
            } else {
                showTalkText ("いただきます！");
            }
            yield return new WaitForSeconds (2);
            anim.SetTrigger ("Eat");
            yield return new WaitForSeconds (2);
            EatOrDrinkSound ();
            yield return new WaitForSeconds (5);

            //感情アップ
            emotion += 30;
            // Effects are clamped: hungry drops by 50 and is floored at 0 (40 becomes 0), power
            // rises by 30 and is capped at 100, and hp rises by 30 and is capped at hpMax.
            hungry -= 50;
            if (hungry < 0) {
                hungry = 0;
            }
            pointText ("-50hungry", Color.white);

            power += 30;
            if (power > 100) {
                power = 100;
            }
            hp += 30;
            if (hp > hpMax) {
                hp = hpMax;
            }
            yield return new WaitForSeconds (5);
            //持ってるアイテム削除
            Destroy (ob);
            // The food object is destroyed and holdItem cleared before the closing line, so the
            // character leaves empty-handed.
            holdItem = null;
            yield return new WaitForSeconds (10);
            if (Main.English) {
                showTalkText ("Gochisosama!");
            } else {
                showTalkText ("ごちそうさま！");
            }
            state = 0;
            newGoalTanomu = true;
            yield break;
        }
        /// <summary>
        /// Variant of stateGotoShop that returns to STATE.SHOP_LEARN. It has no cafe roll and no
        /// shopkeeper, and it checks hunger before money. All exits use SHOP_LEARN except the
        /// on-the-spot branch, which uses 0 for one character type.
        /// </summary>
        private IEnumerator stateGotoShop2() {
            if (holdItem != null && isFoods (holdItem)) {
                yield return eatFood ();
                if (!isDead) {
                    if (Main.English) {
                        showTalkText ("Gochisosama!");
                    } else {
                        showTalkText ("ごちそうさま！");
                    }
                    holdItem = null;
                    // Even the early exits go back to SHOP_LEARN instead of 0.
                    state = (int)STATE.SHOP_LEARN;
                    newGoalTanomu = true;
                }
                yield break;
            }
            if (hungry < 15) {
                if (Main.English) {
                    showTalkText ("I'm not hungry.");
                } else {
                    showTalkText ("お腹すいてない");
                }
                state = (int)STATE.SHOP_LEARN;
                newGoalTanomu = true;
                yield break;
            }

            if (money < 120) {
                if (Main.English) {
                    showTalkText ("no enough money.");
                } else {
                    showTalkText ("お金がない");
                }
                state = (int)STATE.SHOP_LEARN;
                newGoalTanomu = true;
                yield break;
            }

            emotion += 10;

            anim.SetBool ("SitDown", false);
            anim.SetBool ("SitDown2", false);
            while (isAnime ("SitDown")) {
                yield return null;
            }
            isGoal =
                isGoal2 = false;
            if (Main.English) {
                showTalkText ("Hurry to the store");
            } else {
                showTalkText ("お店に急げ");
            }
            while (!isGoal) {
                if (hungry < 15) {
                    state = (int)STATE.SHOP_LEARN;
                    newGoalTanomu = true;
                    yield break;
                }
                yield return null;
            }
            transform.rotation = goal.transform.rotation;
            personalSpace ();

            //手を持って無い場合
            if (holdItem != null) {
                //持ってたアイテム置く
                ItemDrop ();
            }
            if (Main.English) {
                showTalkText ("I’ll take this.");
            } else {
                showTalkText ("これください");
            }
            emotion += 10;


            yield return new WaitForSeconds (Random.Range (1f, 3f) / Main.speed4);
            playSound (main.se11);
            // Unlike stateGotoShop, the 120 is only deducted; no character receives it. The loss
            // is shown as red point text.
            money -= 120;
            if (Main.English) {
                pointText ("-$1.2", Color.red);
            } else {
                pointText ("-120円", Color.red);
            }


            //ランダムで変える
            int foodNo = 0;
            while (true) {
                foodNo = Random.Range (0, foods.Length);
                if (isBuyFood (foodNo)) {
                    break;
                }
            }
            //持たせる
            GameObject ob =
                Instantiate ((GameObject)Resources.Load ("foods/" + foods [foodNo]), shop.transform.position + Vector3.up * 0.5f, Quaternion.identity);
            ob.name = ob.name.Replace ("(Clone)", string.Empty);
            itemEquipRightHand (ob);
            holdItem = ob;

            //初音ミク
            if (type == (int)CHAR.MIKU || no >= 4) {
                if (Main.English) {
                    showTalkText ("Itadakimasu!");
                } else {
                    showTalkText ("いただきます！");
                }
                yield return new WaitForSeconds (2);
                anim.SetTrigger ("Eat");
                yield return new WaitForSeconds (2);
                EatOrDrinkSound ();
                yield return new WaitForSeconds (5);

                //感情アップ
                emotion += 30;
                hungry -= 50;
                if (hungry < 0) {
                    hungry = 0;
                }
                pointText ("-50hungry", Color.white);

                power += 30;
                if (power > 100) {
                    power = 100;
                }
                hp += 30;
                if (hp > hpMax) {
                    hp = hpMax;
                }
                yield return new WaitForSeconds (5);
                //持ってるアイテム削除
                Destroy (ob);
                holdItem = null;
                yield return new WaitForSeconds (10);
                if (Main.English) {
                    showTalkText ("Gochisosama!");
                } else {
                    showTalkText ("ごちそうさま！");
                }
                if (type == (int)CHAR.MIKU) {
                    state = 0;
                } else {
                    state = (int)STATE.SHOP_LEARN;
                }
                newGoalTanomu = true;
                yield break;
            }


            //その他モブ
            if (no == 0) {
                goal = main.points [7];
            } else if (no == 1) {
                goal = main.points [12];
            } else if (no == 2) {
                goal = main.points [2];
            } else {
                goal = main.points [15];
            }

            calcPath ();
            isGoal =
                isGoal2 = false;
            while (!isGoal) {//たどり着いてない
                yield return null;
            }
            // Eating happens only when the destination's name contains sofa. Otherwise the food
            // stays in hand with holdItem set, so the next stateGotoShop2 run takes the
            // eat-held-food branch at the top.
            if (goal && goal.name.IndexOf ("sofa") >= 0) {
                transform.position = goal.transform.position;
                transform.rotation = goal.transform.rotation;
                anim.SetBool ("SitDown", true);
                isSitdown = true;
                // After sitting, the sofa meal waits 2 s scaled and then 24 s unscaled.
                yield return new WaitForSeconds (2f / Main.speed4);
                if (Main.English) {
                    showTalkText ("Itadakimasu!");
                } else {
                    showTalkText ("いただきます！");
                }
                yield return new WaitForSeconds (2);
                anim.SetTrigger ("Eat");
                yield return new WaitForSeconds (2);
                EatOrDrinkSound ();
                yield return new WaitForSeconds (5);

                //感情アップ
                emotion += 30;
                hungry -= 50;
                if (hungry < 0) {
                    hungry = 0;
                }
                pointText ("-50hungry", Color.white);

                power += 30;
                if (power > 100) {
                    power = 100;
                }
                hp += 30;
                if (hp > hpMax) {
                    hp = hpMax;
                }
                yield return new WaitForSeconds (5);

                //持ってるアイテム削除
                Destroy (ob);
                holdItem = null;
                yield return new WaitForSeconds (10);
                if (Main.English) {
                    showTalkText ("Gochisosama!");
                } else {
                    showTalkText ("ごちそうさま！");
                }
            }


            state = (int)STATE.SHOP_LEARN;
            newGoalTanomu = true;//イベント終了

            yield break;
        }
        /// <summary>
        /// Toilet errand that needs urine of at least 80. It walks toward a destination not set
        /// here, waits for a free stall among Toilet01 and Toilet02, and sits there. It then clears
        /// urine and walks to toilet03.
        /// </summary>
        private IEnumerator stateGotoToilet() {
            //尿が80未満の場合を考えて
            if (urine < 80) {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            // The pause before leaving is 2 to 3 s divided by Main.speed4. The SitDown flags are
            // cleared so a seated character stands before walking.
            yield return new WaitForSeconds (Random.Range (2f, 3f) / Main.speed4);
            anim.SetBool ("SitDown", false);
            anim.SetBool ("SitDown2", false);

            isGoal =
                isGoal2 = false;
            // Urine dropping below 80 on the way cancels the trip.
            while (!isGoal) {
                yield return null;
                if (urine < 80) {
                    state = 0;
                    newGoalTanomu = true;
                    yield break;
                }
            }

            personalSpace ();
            // Both slots holding a character index means every stall is taken, and only then is
            // the complaint shown.
            if (Main.Toilet01 != -1 && Main.Toilet02 != -1) {
                if (Main.English) {
                    showTalkText ("hurry up");
                } else {
                    showTalkText ("早く出ろー");
                }
            }
            // Polls once per frame and claims the first slot that is -1 by writing no into it. It
            // gives up with state 0 if urine drops below 80, and simply ends if state is no longer
            // GOTO_TOILET.
            while (!isDead) {
                if (Main.Toilet01 == -1) {
                    Main.Toilet01 = no;
                    goal = Main.Toilet01Pos;
                    break;
                }
                if (Main.Toilet02 == -1) {
                    Main.Toilet02 = no;
                    goal = Main.Toilet02Pos;
                    break;
                }

                if (urine < 80) {
                    state = 0;
                    newGoalTanomu = true;
                    yield break;
                }
                if (state != (int)STATE.GOTO_TOILET) {
                    yield break;
                }
                yield return null;
            }
            goalBias = Vector3.zero;
            calcPath ();
            isGoal =
                isGoal2 = false;
            while (!isGoal) {//たどり着いてない
                yield return null;
            }
            // Urine is checked again after reaching the stall; below 80 the character leaves
            // without sitting.
            if (urine < 80) {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }
            showTalkText (string.Empty);
            anim.SetFloat ("speed", 0);
            transform.rotation = goal.transform.rotation;
            transform.position = goal.transform.position;
            anim.SetBool ("SitDown", true);
            isSitdown = true;
            // Sits for 6 to 12 s scaled. The label then shows the urine cleared, rounded to a
            // whole number by the "0" format, before urine is set to 0.
            yield return new WaitForSeconds (Random.Range (6f, 12f) / Main.speed4);

            pointText ("-" + urine.ToString ("0") + "", Color.white); 
            urine = 0;
            playSound (main.se12);

            anim.SetBool ("SitDown", false);
            anim.SetBool ("SitDown2", false);
            if (Main.English) {
                showTalkText ("I feel so much better");
            } else {
                showTalkText ("すっきり");
            }
            emotion += 10;

            // Afterwards the character walks to toilet03, takes its rotation, and shifts sideways
            // by a random amount within 0.1 along transform.right before the closing pause.
            goal = toilet03;
            calcPath ();
            isGoal =
                isGoal2 = false;
            while (!isGoal) {//たどり着いてない
                yield return null;
            }
            transform.rotation = goal.transform.rotation;
            transform.position += Random.Range (-0.1f, 0.1f) * transform.right;
            personalSpace ();
            yield return new WaitForSeconds (Random.Range (3f, 4f) / Main.speed4);
            state = 0;
            newGoalTanomu = true;
            yield break;
        }
        /// <summary>
        /// Follows the character in goalNo until a budget of 30 to 60 runs out. It alternates
        /// between walking, checked every 0.2 s, and standing nearby while within 2 units, checked
        /// every 0.3 s. Each check subtracts its own wait length from followTime, so the budget is
        /// roughly seconds spent following. The follower copies the leader's crouch. A negative
        /// goalNo, a spent budget or a state other than FOLLOW_ME ends it.
        /// </summary>
        private IEnumerator stateFollowMe() {
            float followTime = Random.Range (30f, 60f);
            showTalkText ("OK");

            if (anim) {
                anim.SetBool ("SitDown", false);
            }
            if (anim) {
                anim.SetBool ("SitDown2", false);
            }

            this.LookAtTarget (goalNo);

            goal = null;
            calcPath ();
            isGoal =
                isGoal2 = false;
            while (!isDead) {
                while (wait) {
                    yield return null;
                }

                while (!isGoal && !isGoal2) {
                    if (goalNo < 0) {
                        break;
                    }
                    if (Main.chcc [goalNo].isCrouch) {
                        isCrouch = true;
                    } else {
                        isCrouch = false;
                    }
                    followTime -= 0.2f;
                    if (followTime <= 0) {
                        break;
                    }
                    yield return new WaitForSeconds (0.2f);
                    if (state != (int)STATE.FOLLOW_ME) {
                        break;
                    }

                    // Speed by distance: over 20 gives 4, over 10 gives 3, over 5 gives 2,
                    // otherwise 1.5. It is doubled when isMobile, so 12 units on a mobile gives 6.
                    float dist0 = getDistance (goalNo);
                    if (dist0 > 20) {
                        speed = 4;
                    } else if (dist0 > 10) {
                        speed = 3;
                    } else if (dist0 > 5) {
                        speed = 2;
                    } else {
                        speed = 1.5f;
                    }
                    if (isMobile) {
                        speed *= 2;
                    }
                }         
                // Any conversation (isCommunicate) is allowed to finish before standing or
                // re-pathing.
                while (isCommunicate) {
                    yield return null;
                }

                if (goalNo < 0) {
                    break;
                }

                if (state != (int)STATE.FOLLOW_ME) {
                    break;
                }
                showTalkText (string.Empty);
                anim.SetFloat ("speed", 0);

                LookAtNow (goalNo);
                // While the leader stays within 2 units the follower stands still, rechecking
                // every 0.3 s.
                while (getDistance (goalNo) < 2) {
                    if (Main.chcc [goalNo].isCrouch) {
                        isCrouch = true;
                    } else {
                        isCrouch = false;
                    }
                    followTime -= 0.3f;
                    if (followTime <= 0) {
                        break;
                    }
                    yield return new WaitForSeconds (0.3f);
                    if (state != (int)STATE.FOLLOW_ME) {
                        break;
                    }
                }

                while (isCommunicate) {
                    yield return null;
                }

                if (goalNo < 0) {
                    break;
                }
                if (followTime <= 0) {
                    break;
                }
                if (state != (int)STATE.FOLLOW_ME) {
                    break;
                }
                LookAtNow (goalNo);
                yield return null;
                // The path is rebuilt toward the leader one frame after turning to face them.
                // lookWeight is set to 0, and if the leader is over 8 units away the follower
                // calls out.
                goal = null;
                calcPath ();
                isGoal =
                    isGoal2 = false;

                this.LookAtTarget (goalNo);
                lookWeight = 0;
                float dist = getDistance (goalNo);
                if (dist > 8) {
                    if (Main.English) {
                        showTalkText ("please\nwait");
                    } else {
                        showTalkText ("待ってよ");
                    }
                }
            }
            state = 0;
            newGoalTanomu = true;
            yield break;
        }
        /// <summary>
        /// Answers a call from reportNo. It waits for arrival, polling every 0.2 s without setting
        /// a goal here, then faces the caller for 10 to 30 s, turning toward them each frame.
        /// </summary>
        private IEnumerator stateCall() {
            float callTime = Random.Range (10f, 30f);
            LookAtNow (reportNo);
            //歩いてきた場合
            anim.SetBool ("SitDown", false);
            anim.SetBool ("SitDown2", false);
            isGoal =
                isGoal2 = false;
            while (!isGoal && !isGoal2) {
                yield return new WaitForSeconds (0.2f);
            }
            LookAtNow (reportNo);
            // Once the game is over, the character keeps facing the caller every frame and this
            // coroutine never ends.
            if (Main.isGameOver) {
                while (true) {
                    yield return null;
                    LookAtNow (reportNo);
                }
            }
            while (true) {
                // callTime is reduced by Time.deltaTime once per frame and is not divided by
                // Main.speed4.
                callTime -= Time.deltaTime;
                if (callTime <= 0) {
                    break;
                }
                yield return null;
                LookAtNow (reportNo);
            }
            state = 0;
            newGoalTanomu = true;
            yield break;
        }
        /// <summary>
        /// Men's room routine that needs urine of at least 20. 30% choose a "wct" stall (toiletSw);
        /// the rest choose a "toilet02". Each pass of the main loop reacts to other characters,
        /// walks to entrance waypoint 1 if needed, and then looks for a stall. It repeats with a
        /// "hurry up" line until urine falls below 20.
        /// </summary>
        private IEnumerator stateMensToilet() {
            //尿が20未満の場合を考えて
            if (urine < 20) {
                state = 0;
                newGoalTanomu = true;
                yield break;
            }

            //小便
            if (Main.English) {
                showTalkText ("I'll go to\n the boys restroom.");
            } else {
                showTalkText ("男子トイレに行きます");
            }
            bool toiletSw = false;
            if (Random.Range (0, 10000) < 3000) {
                toiletSw = true;//大のほう
            }

            while (true) {
                yield return null;
                // Only characters with sex 0 are considered. When this character has sex 1, both
                // are inside the men's room, and the other is visible within 5, it plays Embar and
                // pauses 1 s plus 3 to 6 s scaled, at most once per pass.
                for (int i = 0; i < Main.ch.Count; i++) {
                    if (Main.chcc [i] == null || Main.chcc [i].isDead || Main.chcc [i].sex != 0) {
                        continue;
                    }
                    if (sex == 1 && Main.chcc [i].sex == 0 && inMensToilet && Main.chcc [i].inMensToilet && lookable (i, 5)) {
                        wait = true;
                        anim.SetTrigger ("Embar");
                        if (Main.English) {
                            showTalkText ("Why？");
                        } else {
                            showTalkText ("なんで\nいるの？");
                        }
                        LookAtNow (i);
                        yield return new WaitForSeconds (Random.Range (3f, 6f) / Main.speed4 + 1);
                        wait = false;
                        break;
                    }
                }

                //入り口まで移動
                float dist = Vector3.Distance (transform.position, main2.wayPoints [1].transform.position);
                // The entrance leg runs only when more than 2 units from waypoint 1. A failed
                // approach (isGoal2) pauses 1 to 3 s scaled and restarts the whole pass, including
                // the reaction scan.
                if (dist > 2) {
                    goal = null;
                    goalNo = -1;
                    goalPos = main2.wayPoints [1].transform.position;
                    calcPath ();

                    isGoal =
                        isGoal2 = false;
                    while (!isGoal && !isGoal2) {//たどり着いてない
                        yield return null;
                    }

                    if (isGoal2) {
                        yield return new WaitForSeconds (Random.Range (1f, 3f) / Main.speed4);
                        continue;//入り口にたどり着けない
                    }

                    //personal space
                    personalSpace ();
                }

                //トイレまで移動
                for (int i = 0; i < main2.mensToilets.Length; i++) {
                    yield return null;

                    // A "wct" is picked only if its mensToiletsOwn slot is free and toiletSw is
                    // set; a "toilet02" is picked by name when toiletSw is false. The approach
                    // stops if the slot becomes owned, and the stall scan costs one frame per
                    // entry.
                    if ((main2.mensToiletsOwn [i] == -1 && toiletSw && main2.mensToilets [i].name == "wct")
                        || (!toiletSw && main2.mensToilets [i].name == "toilet02")) {
                        showTalkText (string.Empty);
                        goal = null;
                        goalNo = -1;
                        goalPos = main2.mensToilets [i].transform.position;
                        calcPath ();
                        isGoal =
                            isGoal2 = false;
                        while (!isGoal && !isGoal2) {//たどり着いてない
                            if (main2.mensToiletsOwn [i] != -1) {
                                break;
                            }
                            yield return null;
                        }
                        if (isGoal) {
                            // On arrival the slot is claimed with no, and the body is snapped to
                            // the stall and turned 180 degrees. A urinal moves 0.2 along its
                            // forward and up 0.24. A wct moves 0.2 back and up 0.16 with SitDown.
                            // Both go through getPosWithY, so the height stays at 0 or above.
                            main2.mensToiletsOwn [i] = no;//占領
                            wait = true;
                            transform.position = main2.mensToilets [i].transform.position;
                            transform.rotation = main2.mensToilets [i].transform.rotation;
                            transform.Rotate (new Vector3 (0, 180, 0));
                            //小便器は前方に
                            if (main2.mensToilets [i].name == "toilet02") {
                                transform.position += main2.mensToilets [i].transform.forward * 0.2f;
                                transform.position = getPosWithY (transform.position, 0.24f);
                            }
                            //大便は便座に座る
                            if (main2.mensToilets [i].name == "wct") {
                                transform.position -= main2.mensToilets [i].transform.forward * 0.2f;
                                transform.position = getPosWithY (transform.position, 0.16f);
                                anim.SetBool ("SitDown", true);
                                isSitdown = true;
                            }

                            if (urine <= 20) {
                                break;
                            }
                            yield return new WaitForSeconds (3);
                            pointText ("-" + urine.ToString ("0") + "", Color.white);
                            urine = 0;
                            playSound (main.se12);
                            if (Main.English) {
                                showTalkText ("good");
                            } else {
                                showTalkText ("すっきり");
                            }
                            emotion += 10;
                            yield return new WaitForSeconds (3);
                            wait = false;
                            break;
                        }
                    }
                }
                // Relieving sets urine to 0, which ends the loop. Otherwise speed is re-rolled to
                // 1 to 2 and the pass repeats.
                if (urine < 20) {
                    break;
                }
                speed = Random.Range (1f, 2f);
                if (Main.English) {
                    showTalkText ("hurry up");
                } else {
                    showTalkText ("早く出ろー");
                }
            }//ループ終了
            state = 0;
            newGoalTanomu = true;
            yield break;
        }
        /// <summary>
        /// Library visit. Members of club 103 go straight to waypoint 12, snap to its pose and end
        /// the coroutine there. Others walk to entrance waypoint 0, returning to state 0 if that
        /// fails, and then loop. On each pass there is a 5% chance to leave; otherwise 80% wander
        /// to getEscapePos(2) and pause 1 to 10 s scaled, and 20% seek a chair. So each pass leaves
        /// 5%, wanders 76% and seeks a seat 19%.
        /// </summary>
        private IEnumerator stateLibrary() {
            if (Main.English) {
                showTalkText ("I'll go to\nthe library.");
            } else {
                showTalkText ("図書室に行きます");
            }
            if (clubNo == 103) {
                goal = null;
                goalNo = -1;
                goalPos = main2.wayPoints [12].transform.position;
                calcPath ();
                isGoal =
                    isGoal2 = false;
                while (!isGoal && !isGoal2) {
                    yield return null;
                }
                transform.position = main2.wayPoints [12].transform.position;
                transform.rotation = main2.wayPoints [12].transform.rotation;
                yield break;
            }

            //入り口まで移動
            goal = null;
            goalNo = -1;
            goalPos = main2.wayPoints [0].transform.position;
            calcPath ();
            isGoal =
            isGoal2 = false;
            while (!isGoal && !isGoal2) {//たどり着いてない
                yield return null;
            }
            if (isGoal2) {
                state = 0;
                newGoalTanomu = true;
                yield break;//入り口にたどり着けない
            }
            while (true) {
                if (Random.Range (0, 10000) < 500) {
                    showTalkText (string.Empty);
                    state = 0;
                    newGoalTanomu = true;
                    yield break;
                }
                speed = Random.Range (1f, 2f);
                if (Random.Range (0, 10000) < 8000) {
                    // Half of the wanders show the book line; the rest clear the talk text.
                    if (Random.Range (0, 10000) < 5000) {
                        if (Main.English) {
                            showTalkText ("Any good book?");
                        } else {
                            showTalkText ("なんかいい本\nないかなあ");
                        } 
                    } else {
                        showTalkText (string.Empty);
                    }
                    goal = null;
                    goalNo = -1;
                    goalPos = getEscapePos (2.0f);
                    calcPath ();
                    isGoal =
                        isGoal2 = false;
                    while (!isGoal && !isGoal2) {//たどり着いてない
                        yield return null;
                    }
                    yield return new WaitForSeconds (Random.Range (1f, 10f) / Main.speed4);
                } else {
                    showTalkText (string.Empty);
                    //席を探す
                    for (int i = 0; i < main2.libChairsOwn.Length; i++) {
                        yield return null;
                        if (main2.libChairsOwn [i] == -1) {
                            goal = null;
                            goalNo = -1;
                            goalPos = main2.libChairs [i].transform.position;
                            calcPath ();
                            isGoal =
                                isGoal2 = false;
                            while (!isGoal && !isGoal2) {//たどり着いてない
                                if (main2.libChairsOwn [i] != -1) {
                                    break;
                                }
                                yield return null;
                            }                   
                            if (isGoal) {
                                main2.libChairsOwn [i] = no;//占領
                                transform.position = main2.libChairs [i].transform.position;
                                transform.rotation = main2.libChairs [i].transform.rotation;
                                transform.position += main2.libChairs [i].transform.forward * 0.13f;
                                anim.SetBool ("SitDown", true);
                                isSitdown = true;
                                yield return new WaitForSeconds (Random.Range (10f, 25f) / Main.speed4);
                                anim.SetBool ("SitDown", false);
                                isSitdown = false;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Council-room counterpart of stateLibrary, using entrance waypoint 2 and CouncilChairs.
        /// Each pass wanders 80% or seeks a chair 20%, with no talk line and no leaving roll, so
        /// after the entrance check the loop contains no break or yield break.
        /// </summary>
        private IEnumerator stateCouncil() {
            if (Main.English) {
                showTalkText ("I'll go to\nthe council.");
            } else {
                showTalkText ("生徒会室に行きます");
            }
            //入り口まで移動
            goal = null;
            goalNo = -1;
            goalPos = main2.wayPoints [2].transform.position;
            calcPath ();
            isGoal =
                isGoal2 = false;
            while (!isGoal && !isGoal2) {//たどり着いてない
                yield return null;
            }
            if (isGoal2) {
                state = 0;
                newGoalTanomu = true;
                yield break;//入り口にたどり着けない
            }
            while (true) {
                speed = Random.Range (1f, 2f);
                if (Random.Range (0, 10000) < 8000) {
                    goal = null;
                    goalNo = -1;
                    goalPos = getEscapePos (2.0f);
                    calcPath ();
                    isGoal =
                        isGoal2 = false;
                    while (!isGoal && !isGoal2) {//たどり着いてない
                        yield return null;
                    }
                    yield return new WaitForSeconds (Random.Range (1f, 10f) / Main.speed4);
                } else {
                    showTalkText (string.Empty);
                    //席を探す
                    for (int i = 0; i < main2.CouncilChairsOwn.Length; i++) {
                        yield return null;
                        if (main2.CouncilChairsOwn [i] == -1) {
                            goal = null;
                            goalNo = -1;
                            goalPos = main2.CouncilChairs [i].transform.position;
                            calcPath ();
                            isGoal =
                                isGoal2 = false;
                            while (!isGoal && !isGoal2) {//たどり着いてない
                                if (main2.CouncilChairsOwn [i] != -1) {
                                    break;
                                }
                                yield return null;
                            }                   
                            if (isGoal) {
                                main2.CouncilChairsOwn [i] = no;//占領
                                transform.position = main2.CouncilChairs [i].transform.position;
                                transform.rotation = main2.CouncilChairs [i].transform.rotation;
                                transform.position += main2.CouncilChairs [i].transform.forward * 0.13f;
                                anim.SetBool ("SitDown", true);
                                isSitdown = true;
                                yield return new WaitForSeconds (Random.Range (10f, 25f) / Main.speed4);
                                anim.SetBool ("SitDown", false);
                                isSitdown = false;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Walks to pos and retries until a trip ends with isGoal. Each isGoal2 result sets wait
        /// for 2 s, not divided by Main.speed4, and then plans again. This makes every caller that
        /// yields on gotoPos block until the point is actually reached.
        /// </summary>
        private IEnumerator gotoPos(Vector3 pos) {
            while (true) {
                goal = null;
                goalNo = -1;
                goalPos = pos;
                calcPath ();
                isGoal =
                isGoal2 = false;
                while (!isGoal && !isGoal2) {
                    yield return null;
                }
                if (isGoal) {
                    break;
                }
                wait = true;
                yield return new WaitForSeconds (2);
                wait = false;
            }
            transform.position = pos;//避けようがないので座標で移動
        }
    }
}
