/*
 * Coroutines that move a character to a fixed spot for a club or class activity and then run an
 * idle routine there. Most of them set a numeric state code and a destination (the goal object or
 * goalPos), call calcPath, clear isGoal and isGoal2, and then yield every frame until movement
 * code elsewhere raises one of those flags. Their idle loops run while state still equals the
 * value captured on arrival, so they end when other code assigns a new state. The stateSadouClub
 * and pitcher loops have no such check and run until the coroutine is stopped. Waits are divided
 * by Main.speed4, so a larger value shortens every pause, and scene data such as waypoints, seat
 * and chair ownership arrays and the baseball counters is read and written directly on main, main2
 * and static Main fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Yandere
{
public partial class Character : MonoBehaviour
{
    /// <summary>
    /// Walks the character to a place next to waypoint 22 and keeps it seated there. Character 62
    /// gets its own spot and a 180° heading. Every other character lines up along the x axis by
    /// mySadohNo, so the spots do not overlap.
    /// </summary>
    private IEnumerator stateSadouClub()
    {
        if (no == 62)
        {
            speed = 5f;
            // Speed 5 is well above the 2.5–3 range used for the other characters, so character 62
            // arrives first.
            yield return this.move(this.main2.wayPoints[22].transform.position + new Vector3(-2f, 0f, 2.2f), Quaternion.Euler(0f, 180f, 0f));
        }
        else
        {
            speed = UnityEngine.Random.Range(2.5f, 3f);
            // Each step of mySadohNo moves the spot 0.9 units in -x. For example, mySadohNo = 3
            // gives an offset of (-2.7, 0, 0) from waypoint 22.
            yield return this.move(this.main2.wayPoints[22].transform.position + (this.mySadohNo * new Vector3(-0.9f, 0f, 0f)), Quaternion.Euler(0f, 0f, 0f));
        }
        // Zeroing the speed parameter stops the walk blend before the seated pose is applied.
        this.anim.SetFloat("speed", 0f);
        // This loop has no exit condition, so the routine continues until the coroutine is stopped
        // or the object is destroyed.
        for (;;)
        {
            // While isCommunicate is true the character is left where it is. Once it is false
            // again, the next two-second check puts the character back on its spot.
            if (!this.isCommunicate)
            {
                this.showTalkText(string.Empty);
                if (this.no == 62)
                {
                    base.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                    // These coordinates must match the ones passed to move above. Otherwise the
                    // character would jump between two spots.
                    base.transform.position = this.main2.wayPoints[22].transform.position + new Vector3(-2f, 0f, 2.2f);
                }
                else
                {
                    base.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    base.transform.position = this.main2.wayPoints[22].transform.position + (this.mySadohNo * new Vector3(-0.9f, 0f, 0f));
                }
                // A fade time of 0 switches to the "Seiza" state at once, with no blend.
                this.anim.CrossFade("Seiza", 0f);
                this.isSitdown = true;
            }
            yield return new WaitForSeconds(2f);
        }
    }
    /// <summary>
    /// Only the character whose number equals main.pitcherNo does anything here. Any other
    /// character falls through to the final yield break straight away.
    /// </summary>
    private IEnumerator stateBaseBallClub()
    {
        if (this.no == this.main.pitcherNo)
        {
            // Resets the shared pitch counters before the first pitch. unfairBall is also read
            // below to choose how wide a pitch may land.
            this.main.unfairBall = 0;
            this.main.strikeBall = 0;
            this.main.outCount = 0;
            this.main.homeRun = 0;
            this.speed = 2.5f;
            yield return this.move(this.main2.wayPoints[20].transform);
            // Turns the pitcher to 135° after arrival, because the transform-only overload of move
            // is not given a rotation.
            base.transform.rotation = Quaternion.Euler(0f, 135f, 0f);
            this.anim.SetBool("Pitcher", true);
            // When the inner loop breaks, this outer loop re-enters it at once. A skipped pitch
            // therefore only restarts the per-frame polling.
            while (true)
            {
                for (;;)
                {
                    yield return null;
                    // A pitch is only prepared when main.inBatterBox is true and
                    // main.stateBaseBall is 0. In every other case the loop just yields a frame.
                    if (!this.main.inBatterBox || this.main.stateBaseBall != 0)
                    {
                    }
                    else
                    {
                        // The pitch is abandoned if character 2's isDakko holds this character's
                        // number, or if the pitcher is rocked, iced, asleep or frozen.
                        if (Main.chcc[2].isDakko == this.no || this.isRocked || this.isIced || this.sleep || this.freeze)
                        {
                            break;
                        }
                        // After the random 4–6 second wait the batter may have left, or the ball
                        // state may have changed. The same condition is therefore tested again
                        // before the pitch animation starts.
                        yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 6f) / Main.speed4);
                        Main.chcc[2].showMessage(string.Empty);
                        if (!this.main.inBatterBox || this.main.stateBaseBall != 0)
                        {
                            break;
                        }
                        this.anim.SetTrigger("PitcherPitch");
                        // The 2.4 second wait lets the "PitcherPitch" animation reach its release
                        // point before the ball is placed in the hand.
                        yield return new WaitForSeconds(2.4f);
                        this.main.baseBall.transform.position = Main.chcc[this.no].playerRightHand.transform.position;
                        Vector3 yoko;
                        // yoko is a sideways miss vector along (1, 0, -1). Its range narrows as
                        // unfairBall grows: -0.4 to 0.3 below 2, -0.3 to 0.25 at 2, and ±0.25 at 3
                        // or more, so more unfair balls give straighter pitches.
                        if (this.main.unfairBall >= 3)
                        {
                            yoko = new Vector3(1f, 0f, -1f) * UnityEngine.Random.Range(-0.25f, 0.25f);
                        }
                        else if (this.main.unfairBall >= 2)
                        {
                            yoko = new Vector3(1f, 0f, -1f) * UnityEngine.Random.Range(-0.3f, 0.25f);
                        }
                        else
                        {
                            yoko = new Vector3(1f, 0f, -1f) * UnityEngine.Random.Range(-0.4f, 0.3f);
                        }
                        // The base speed of 4–7 is multiplied by every factor that applies. The no
                        // % 3 factor is 0.9, 1.2 or 1.0, then 1.6 for sex 1, 1.7 for sex 0 with
                        // model 3, and 1.9 for character 62. For example, base 5 with no = 61 (61
                        // % 3 = 1) and sex 1 gives 5 × 1.2 × 1.6 = 9.6.
                        float pitchSpeed = UnityEngine.Random.Range(4f, 7f);
                        if (this.no % 3 == 0)
                        {
                            pitchSpeed *= 0.9f;
                        }
                        if (this.no % 3 == 1)
                        {
                            pitchSpeed *= 1.2f;
                        }
                        if (this.no % 3 == 2)
                        {
                            pitchSpeed *= 1f;
                        }
                        if (this.sex == 1)
                        {
                            pitchSpeed *= 1.6f;
                        }
                        if (this.sex == 0 && this.model == 3)
                        {
                            pitchSpeed *= 1.7f;
                        }
                        if (this.no == 62)
                        {
                            pitchSpeed *= 1.9f;
                        }
                        // Stores the speed ×10 truncated to an int, so the 9.6 example becomes 96.
                        this.main.pitcherBallSpeed = (int)(pitchSpeed * 10f);
                        // The ball's velocity points from the hand toward waypoint 21 shifted by
                        // yoko. It is normalized first, so its length equals pitchSpeed.
                        this.main.baseBall.GetComponent<baseBall>().speed = (this.main2.wayPoints[21].transform.position + yoko - this.main.baseBall.transform.position).normalized * pitchSpeed;
                        // Setting stateBaseBall to 1 blocks the next pitch, since the polling
                        // above waits until other code sets it back to 0.
                        this.main.stateBaseBall = 1;
                        this.playSound(this.main.se27);
                        // A fixed 5 second pause follows each pitch. It is not divided by
                        // Main.speed4.
                        yield return new WaitForSeconds(5f);
                    }
                }
            }
        }
        yield break;
    }
    /// <summary>
    /// Walks to waypoint 10 under state 44, then wanders around the arrival point until the state
    /// changes.
    /// </summary>
    private IEnumerator stateSoccerClub()
    {
        this.speed = UnityEngine.Random.Range(2f, 2.2f);
        this.stackPoint = 0;
        // A nonzero taikuNo picks the "class" wording and zero picks the "club" wording.
        // Main.English picks the language.
        if (this.taikuNo != 0)
        {
            if (Main.English)
            {
                this.showTalkText("I'll go to\n the soccer class");
            }
            else
            {
                this.showTalkText("サッカーの授業へ行きます");
            }
        }
        else if (Main.English)
        {
            this.showTalkText("I'll go to\n the soccer club");
        }
        else
        {
            this.showTalkText("サッカー部へ行きます");
        }
        this.state = 44;
        this.goal = null;
        // Clearing goal and setting goalNo to -1 makes goalPos the only destination given to
        // calcPath.
        this.goalPos = this.main2.wayPoints[10].transform.position;
        this.goalNo = -1;
        this.calcPath();
        // The arrival flags are cleared after calcPath, so a leftover true from an earlier trip
        // cannot end the wait below.
        this.isGoal = (this.isGoal2 = false);
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        // On the way in only isGoal ends the wait, so the idle loop starts only after the real
        // destination is reached.
        while (!this.isGoal)
        {
            yield return null;
        }
        // pos0 keeps the arrival point, so every wander target is chosen around the club spot and
        // not around wherever the last wander ended.
        Vector3 pos0 = this.goalPos;
        // state0 is captured after state was set to 44. The loop ends as soon as other code
        // assigns any other state.
        int state0 = this.state;
        while (this.state == state0)
        {
            // Range(0, 10000) with a test of <= 5000 takes the first branch for 5001 of 10000
            // values, which is just over half the time.
            int sel = UnityEngine.Random.Range(0, 10000);
            if (sel <= 5000)
            {
                this.goalPos = this.getEscapePos(pos0, 2f);
            }
            else
            {
                this.goalPos = this.getEscapePos(pos0, 4f);
            }
            this.calcPath();
            this.isGoal = (this.isGoal2 = false);
            this.anim.SetBool("SitDown", false);
            // In the idle loop either flag ends the wait, so a wander that ends with isGoal2 still
            // moves on to the next step.
            while (!this.isGoal && !this.isGoal2)
            {
                yield return null;
            }
            this.personalSpace();
            yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
        }
        yield break;
    }
    /// <summary>
    /// Walks to waypoint 11 under state 43, equips one of two items, and then alternates between
    /// wandering and sitting in library chair 25.
    /// </summary>
    private IEnumerator stateMusicClub()
    {
        this.speed = UnityEngine.Random.Range(1.4f, 1.6f);
        this.stackPoint = 0;
        if (this.taikuNo != 0)
        {
            if (Main.English)
            {
                this.showTalkText("I'll go to\n the music class");
            }
            else
            {
                this.showTalkText("音楽の授業へ行きます");
            }
        }
        else if (Main.English)
        {
            this.showTalkText("I'll go to\n the music club");
        }
        else
        {
            this.showTalkText("音楽部へ行きます");
        }
        this.state = 43;
        this.goal = null;
        this.goalPos = this.main2.wayPoints[11].transform.position;
        this.goalNo = -1;
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        this.isSitdown = false;
        this.isCrouch = false;
        // The path is recalculated until the trip ends with isGoal. A trip that ends only with
        // isGoal2 is retried toward the same goalPos.
        for (;;)
        {
            this.calcPath();
            this.isGoal = (this.isGoal2 = false);
            while (!this.isGoal && !this.isGoal2)
            {
                yield return null;
            }
            if (this.isGoal)
            {
                break;
            }
        }
        // Any item already held in tempItem is destroyed first, so the character never holds two
        // items at once.
        if (this.tempItem != null)
        {
            UnityEngine.Object.Destroy(this.tempItem);
        }
        GameObject music;
        // The two items are equally likely. gameItems[6] goes to the right hand and gameItems[5]
        // to the torso, and both are recorded in tempItem.
        if (UnityEngine.Random.Range(0, 10000) < 5000)
        {
            music = UnityEngine.Object.Instantiate(this.main.gameItems[6], Vector3.zero, Quaternion.identity);
            // Instantiate adds "(Clone)" to the name, and removing it leaves the clone with the
            // same name as its prefab.
            music.name = music.name.Replace("(Clone)", string.Empty);
            this.itemEquipRightHand(music);
            this.tempItem = music;
        }
        else
        {
            music = UnityEngine.Object.Instantiate(this.main.gameItems[5], Vector3.zero, Quaternion.identity);
            music.name = music.name.Replace("(Clone)", string.Empty);
            this.itemEquipTorso(music);
            this.tempItem = music;
        }
        Vector3 pos0 = this.goalPos;
        int state0 = this.state;
        while (this.state == state0)
        {
            // goal and goalNo are cleared on every pass, so a chair chosen on the last pass does
            // not stay the destination.
            this.goal = null;
            this.goalNo = -1;
            int sel = UnityEngine.Random.Range(0, 10000);
            // About 10% of passes (1001 of 10000 values) aim for chair 25. This happens only while
            // libChairsOwn[25] is -1, meaning no one has recorded it. Every other pass wanders
            // within the value 2 around the arrival point.
            if (sel <= 1000 && this.main2.libChairsOwn[25] == -1)
            {
                this.goal = this.main2.libChairs[25];
            }
            else
            {
                this.goalPos = this.getEscapePos(pos0, 2f);
            }
            this.calcPath();
            this.isGoal = (this.isGoal2 = false);
            this.anim.SetBool("SitDown", false);
            while (!this.isGoal && !this.isGoal2)
            {
                yield return null;
            }
            // Ownership of chair 25 is recorded only after the walk ends. The character is then
            // snapped onto the chair's transform so the sitting animation lines up.
            if (this.goal == this.main2.libChairs[25])
            {
                this.main2.libChairsOwn[25] = this.no;
                base.transform.position = this.main2.libChairs[25].transform.position;
                base.transform.rotation = this.main2.libChairs[25].transform.rotation;
                this.anim.SetBool("SitDown", true);
                yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
            }
            else
            {
                this.personalSpace();
                yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
            }
        }
        yield break;
    }
    /// <summary>
    /// Follows the same walk-then-wander pattern as the soccer routine. It uses state 46 and
    /// waypoint 4, and drops the bag on arrival.
    /// </summary>
    private IEnumerator stateGardeningClub()
    {
        this.speed = UnityEngine.Random.Range(2f, 2.2f);
        this.stackPoint = 0;
        if (this.taikuNo != 0)
        {
            if (Main.English)
            {
                this.showTalkText("I'll go to\n the gardening class");
            }
            else
            {
                this.showTalkText("園芸の授業へ行きます");
            }
        }
        else if (Main.English)
        {
            this.showTalkText("I'll go to\n the gardening club");
        }
        else
        {
            this.showTalkText("園芸部へ行きます");
        }
        this.state = 46;
        this.goal = null;
        this.goalPos = this.main2.wayPoints[4].transform.position;
        this.goalNo = -1;
        this.calcPath();
        this.isGoal = (this.isGoal2 = false);
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        while (!this.isGoal)
        {
            yield return null;
        }
        // dropBag runs only after isGoal, once, before the idle loop starts.
        this.dropBag();
        Vector3 pos0 = this.goalPos;
        int state0 = this.state;
        while (this.state == state0)
        {
            int sel = UnityEngine.Random.Range(0, 10000);
            if (sel <= 5000)
            {
                this.goalPos = this.getEscapePos(pos0, 2f);
            }
            else
            {
                this.goalPos = this.getEscapePos(pos0, 4f);
            }
            this.calcPath();
            this.isGoal = (this.isGoal2 = false);
            this.anim.SetBool("SitDown", false);
            while (!this.isGoal && !this.isGoal2)
            {
                yield return null;
            }
            this.personalSpace();
            yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
        }
        yield break;
    }
    /// <summary>
    /// Follows the same walk-then-wander pattern as the gardening routine, with slower speeds,
    /// state 45 and waypoint 9.
    /// </summary>
    private IEnumerator stateCookingClub()
    {
        this.speed = UnityEngine.Random.Range(1.4f, 1.6f);
        this.stackPoint = 0;
        if (this.taikuNo != 0)
        {
            if (Main.English)
            {
                this.showTalkText("I'll go to\n the cooking class");
            }
            else
            {
                this.showTalkText("調理の授業へ行きます");
            }
        }
        else if (Main.English)
        {
            this.showTalkText("I'll go to\n the cooking club");
        }
        else
        {
            this.showTalkText("調理部へ行きます");
        }
        this.state = 45;
        this.goal = null;
        this.goalPos = this.main2.wayPoints[9].transform.position;
        this.goalNo = -1;
        this.calcPath();
        this.isGoal = (this.isGoal2 = false);
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        while (!this.isGoal)
        {
            yield return null;
        }
        // As with gardening, the bag is dropped once on arrival and not again inside the loop.
        this.dropBag();
        Vector3 pos0 = this.goalPos;
        int state0 = this.state;
        while (this.state == state0)
        {
            int sel = UnityEngine.Random.Range(0, 10000);
            if (sel <= 5000)
            {
                this.goalPos = this.getEscapePos(pos0, 2f);
            }
            else
            {
                this.goalPos = this.getEscapePos(pos0, 4f);
            }
            this.calcPath();
            this.isGoal = (this.isGoal2 = false);
            this.anim.SetBool("SitDown", false);
            while (!this.isGoal && !this.isGoal2)
            {
                yield return null;
            }
            this.personalSpace();
            yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
        }
        yield break;
    }
    /// <summary>
    /// Walks to the "/WayPoint/tennis" object under state 9 and then plays passing with ball. The
    /// character nearest the ball chases it and kicks it to a random teammate or to character 2,
    /// while the others wander.
    /// </summary>
    private IEnumerator stateTennisClub()
    {
        this.speed = UnityEngine.Random.Range(2f, 2.2f);
        this.stackPoint = 0;
        if (this.taikuNo != 0)
        {
            if (Main.English)
            {
                this.showTalkText("I'll go to\n the tennis class");
            }
            else
            {
                this.showTalkText("テニスの授業へ行きます");
            }
        }
        else if (Main.English)
        {
            this.showTalkText("I'll go to\n the tennis club");
        }
        else
        {
            this.showTalkText("テニス部へ行きます");
        }
        this.state = 9;
        this.goal = null;
        this.goalPos = GameObject.Find("/WayPoint/tennis").transform.position;
        this.goalNo = -1;
        this.calcPath();
        this.isGoal = (this.isGoal2 = false);
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        while (!this.isGoal)
        {
            yield return null;
        }
        // clubCount counts the other living, present, unfrozen characters. When this character has
        // a nonzero taikuNo it counts those with taikuNo 1, and otherwise those with clubNo 1. It
        // is counted once here and is not refreshed inside the loop.
        int clubCount = 0;
        for (int i = 0; i < Main.ch.Count; i++)
        {
            if (i != this.no && !(Main.ch[i] == null))
            {
                if (!Main.chcc[i].isDead && !Main.chcc[i].isExit && !Main.chcc[i].freeze)
                {
                    if (this.taikuNo != 0 && Main.chcc[i].taikuNo == 1)
                    {
                        clubCount++;
                    }
                    if (this.taikuNo == 0 && Main.chcc[i].clubNo == 1)
                    {
                        clubCount++;
                    }
                }
            }
        }
        this.goalBias = Vector3.zero;
        // passedToPlayer makes the next pass wander instead of chasing. This gives the ball time
        // to travel after a pass to character 2.
        bool passedToPlayer = false;
        Vector3 pos0 = this.goalPos;
        int state0 = this.state;
        while (this.state == state0)
        {
            int target = -1;
            float min = 9999f;
            float dis = Vector3.Distance(this.ball.transform.position, base.transform.position);
            // When the ball is within 3 units this character claims it directly. Otherwise the
            // nearest eligible character wins, and that search includes this character itself.
            if (dis > 3f)
            {
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (!(Main.ch[i] == null))
                    {
                        if (!Main.chcc[i].isDead && !Main.chcc[i].isExit && !Main.chcc[i].freeze)
                        {
                            // The pass and chase checks accept clubNo 1 or taikuNo 1 together,
                            // unlike the count above, which uses one or the other depending on
                            // this character's taikuNo.
                            if (Main.chcc[i].clubNo == 1 || Main.chcc[i].taikuNo == 1)
                            {
                                dis = Vector3.Distance(this.ball.transform.position, Main.ch[i].transform.position);
                                if (dis < min)
                                {
                                    min = dis;
                                    target = i;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                target = this.no;
            }
            // Only the winner of the search chases, at speed 3. Every other character wanders
            // within the value 4 of the arrival point at speed 1.5.
            if (target == this.no && !passedToPlayer)
            {
                this.goal = this.ball;
                this.goalPos = this.ball.transform.position;
                if (Main.English)
                {
                    this.showTalkText("I'll follow\n the ball.");
                }
                else
                {
                    this.showTalkText("ボールを追う");
                }
                this.speed = 3f;
            }
            else
            {
                // Clearing the flag here means the wander after a pass to character 2 lasts
                // exactly one pass of the loop.
                passedToPlayer = false;
                this.goal = null;
                this.goalPos = this.getEscapePos(pos0, 4f);
                this.speed = 1.5f;
            }
            this.calcPath();
            this.isGoal = (this.isGoal2 = false);
            // Only isGoal ends this wait, unlike the wander loops that also accept isGoal2.
            while (!this.isGoal)
            {
                yield return null;
            }
            // Copying the ball's y into the position makes the 0.8 test measure horizontal
            // distance only.
            Vector3 pos = base.transform.position;
            pos.y = this.ball.transform.position.y;
            dis = Vector3.Distance(this.ball.transform.position, pos);
            if (dis < 0.8f && !passedToPlayer)
            {
                // Character 2 never passes to itself. Any other character passes to character 2
                // when Range(0, 1000) is below 300, which is 30% of the time.
                if (this.no != 2 && UnityEngine.Random.Range(0, 1000) < 300)
                {
                    this.LookAtNow(2);
                    this.isCrouch = false;
                    this.anim.SetTrigger("Kick");
                    // Invoke calls the method named "kick" 0.4 seconds later, which gives the
                    // "Kick" animation time to reach contact.
                    base.Invoke("kick", 0.4f);
                    if (Main.English)
                    {
                        this.showTalkText("Pass the ball\n to " + this.getName(2));
                    }
                    else
                    {
                        this.showTalkText(this.getName(2) + "にボールをパス");
                    }
                    passedToPlayer = true;
                    yield return new WaitForSeconds(1.5f);
                    continue;
                }
                // targetNo picks the n-th eligible teammate, counting from 0. For example, with
                // clubCount 3 and targetNo 1, the first eligible character is skipped and the
                // second gets the pass. When clubCount is 0, Range returns 0, so the first
                // eligible character found is picked.
                int targetNo = UnityEngine.Random.Range(0, clubCount);
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (i != this.no && !(Main.ch[i] == null))
                    {
                        if (!Main.chcc[i].isDead && !Main.chcc[i].isExit && !Main.chcc[i].freeze)
                        {
                            if (Main.chcc[i].clubNo == 1 || Main.chcc[i].taikuNo == 1)
                            {
                                // A value of 0 or less means the count has reached the chosen
                                // teammate. Breaking after the pass keeps the ball from being
                                // kicked a second time.
                                if (targetNo <= 0)
                                {
                                    this.LookAtNow(i);
                                    this.isCrouch = false;
                                    this.anim.SetTrigger("Kick");
                                    base.Invoke("kick", 0.4f);
                                    if (Main.English)
                                    {
                                        this.showTalkText("Pass the ball\n to " + this.getLname(i));
                                    }
                                    else
                                    {
                                        this.showTalkText(this.getLname(i) + "にボールをパス");
                                    }
                                    yield return new WaitForSeconds(1.5f);
                                    break;
                                }
                                targetNo--;
                            }
                        }
                    }
                }
            }
            else
            {
                // A character that did not reach the ball waits 1.5–3 seconds before it searches
                // again.
                yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 3f) / Main.speed4);
            }
        }
        yield break;
    }
    /// <summary>
    /// Mirrors the tennis routine at "/WayPoint/pool" under state 10. It differs in using ball2,
    /// club and taikuNo value 2, a chase speed of 2, and a "Punch" animation whose "punch" call
    /// comes 0.6 seconds later.
    /// </summary>
    private IEnumerator stateSwimmingClub()
    {
        this.speed = UnityEngine.Random.Range(1.8f, 2.3f);
        this.stackPoint = 0;
        if (this.taikuNo != 0)
        {
            if (Main.English)
            {
                this.showTalkText("I'll go to\n the swimming class");
            }
            else
            {
                this.showTalkText("水泳の授業へ行きます");
            }
        }
        else if (Main.English)
        {
            this.showTalkText("I'll go to\n the swimming club");
        }
        else
        {
            this.showTalkText("水泳部へ行きます");
        }
        this.state = 10;
        this.goal = null;
        this.goalPos = GameObject.Find("/WayPoint/pool").transform.position;
        this.goalNo = -1;
        this.calcPath();
        this.isGoal = (this.isGoal2 = false);
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        while (!this.isGoal)
        {
            yield return null;
        }
        // Counted once on arrival in the same way as the tennis count, but with value 2.
        int clubCount = 0;
        for (int i = 0; i < Main.ch.Count; i++)
        {
            if (i != this.no && !(Main.ch[i] == null))
            {
                if (!Main.chcc[i].isDead && !Main.chcc[i].isExit && !Main.chcc[i].freeze)
                {
                    if (this.taikuNo != 0 && Main.chcc[i].taikuNo == 2)
                    {
                        clubCount++;
                    }
                    if (this.taikuNo == 0 && Main.chcc[i].clubNo == 2)
                    {
                        clubCount++;
                    }
                }
            }
        }
        this.goalBias = Vector3.zero;
        bool passedToPlayer = false;
        Vector3 pos0 = this.goalPos;
        int state0 = this.state;
        while (this.state == state0)
        {
            int target = -1;
            float min = 9999f;
            // Same rule as tennis: within 3 units of ball2 this character claims it, and otherwise
            // the nearest eligible character is searched for.
            float dis = Vector3.Distance(this.ball2.transform.position, base.transform.position);
            if (dis > 3f)
            {
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (!(Main.ch[i] == null))
                    {
                        if (!Main.chcc[i].isDead && !Main.chcc[i].isExit && !Main.chcc[i].freeze)
                        {
                            if (Main.chcc[i].clubNo == 2 || Main.chcc[i].taikuNo == 2)
                            {
                                dis = Vector3.Distance(this.ball2.transform.position, Main.ch[i].transform.position);
                                if (dis < min)
                                {
                                    min = dis;
                                    target = i;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                target = this.no;
            }
            if (target == this.no && !passedToPlayer)
            {
                this.goal = this.ball2;
                this.goalPos = this.ball2.transform.position;
                if (Main.English)
                {
                    this.showTalkText("I'll follow\n the ball.");
                }
                else
                {
                    this.showTalkText("ボールを追う");
                }
                this.speed = 2f;
            }
            else
            {
                passedToPlayer = false;
                this.goal = null;
                this.goalPos = this.getEscapePos(pos0, 4f);
                this.speed = 1.5f;
            }
            this.calcPath();
            this.isGoal = (this.isGoal2 = false);
            while (!this.isGoal)
            {
                yield return null;
            }
            Vector3 pos = base.transform.position;
            pos.y = this.ball2.transform.position.y;
            // Measured horizontally, with the character's y set to ball2's height.
            dis = Vector3.Distance(this.ball2.transform.position, pos);
            if (dis < 0.8f && !passedToPlayer)
            {
                // Character 2 never passes to itself. Any other character passes to character 2
                // 30% of the time.
                if (this.no != 2 && UnityEngine.Random.Range(0, 1000) < 300)
                {
                    this.LookAtNow(2);
                    this.isCrouch = false;
                    this.anim.SetTrigger("Punch");
                    base.Invoke("punch", 0.6f);
                    if (Main.English)
                    {
                        this.showTalkText("Pass the ball\n to " + this.getName(2));
                    }
                    else
                    {
                        this.showTalkText(this.getName(2) + "にボールをパス");
                    }
                    passedToPlayer = true;
                    yield return new WaitForSeconds(1.5f);
                    continue;
                }
                // Picks the n-th eligible teammate in the same way as the tennis pass.
                int targetNo = UnityEngine.Random.Range(0, clubCount);
                for (int i = 0; i < Main.ch.Count; i++)
                {
                    if (i != this.no && !(Main.ch[i] == null))
                    {
                        if (!Main.chcc[i].isDead && !Main.chcc[i].isExit && !Main.chcc[i].freeze)
                        {
                            if (Main.chcc[i].clubNo == 2 || Main.chcc[i].taikuNo == 2)
                            {
                                if (targetNo <= 0)
                                {
                                    this.LookAtNow(i);
                                    this.isCrouch = false;
                                    this.anim.SetTrigger("Punch");
                                    base.Invoke("punch", 0.6f);
                                    if (Main.English)
                                    {
                                        this.showTalkText("Pass the ball\n to " + this.getLname(i));
                                    }
                                    else
                                    {
                                        this.showTalkText(this.getLname(i) + "にボールをパス");
                                    }
                                    yield return new WaitForSeconds(1.5f);
                                    break;
                                }
                                targetNo--;
                            }
                        }
                    }
                }
            }
            else
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 3f) / Main.speed4);
            }
        }
        yield break;
    }
    /// <summary>
    /// Walks to "/WayPoint/game" under state 23, drops the bag, and then alternates between
    /// wandering and taking one of seven shared seats to play the "typing" animation.
    /// </summary>
    private IEnumerator stateGameClub()
    {
        this.speed = UnityEngine.Random.Range(1.4f, 1.6f);
        this.stackPoint = 0;
        if (Main.English)
        {
            this.showTalkText("I'll go to\n the game club");
        }
        else
        {
            this.showTalkText("ゲーム研究会へ行きます");
        }
        this.state = 23;
        this.goal = null;
        this.goalPos = GameObject.Find("/WayPoint/game").transform.position;
        this.goalNo = -1;
        this.calcPath();
        this.isGoal = (this.isGoal2 = false);
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        while (!this.isGoal)
        {
            yield return null;
        }
        this.dropBag();
        // seated becomes true only after a seat is reached. A seat can be recorded in
        // Main.FreeSeats while seated is still false.
        bool seated = false;
        Vector3 pos0 = this.goalPos;
        int state0 = this.state;
        while (this.state == state0)
        {
            // About 30% of passes leave any seat. The character clears both sitting parameters,
            // sets every FreeSeats and sittingSeat entry holding this character's number back to
            // -1, and wanders.
            if (UnityEngine.Random.Range(0, 10000) < 3000)
            {
                this.anim.SetBool("SitDown", false);
                this.anim.SetBool("SitDown2", false);
                for (int i = 0; i < Main.FreeSeats.Length; i++)
                {
                    if (Main.FreeSeats[i] == this.no)
                    {
                        Main.FreeSeats[i] = (Main.sittingSeat[i] = -1);
                    }
                }
                seated = false;
                this.goal = null;
                this.goalPos = this.getEscapePos(pos0, 4f);
            }
            else if (!seated)
            {
                this.goal = null;
                // The seat is reserved in Main.FreeSeats before walking to it. This stops another
                // character from choosing the same seat during the trip. Seats are tried in the
                // order 10, 31, 32, 33, 34, 35, 36.
                if (Main.FreeSeats[10] == -1)
                {
                    this.goal = Main.freeSeat[10];
                    Main.FreeSeats[10] = this.no;
                }
                else if (Main.FreeSeats[31] == -1)
                {
                    this.goal = Main.freeSeat[31];
                    Main.FreeSeats[31] = this.no;
                }
                else if (Main.FreeSeats[32] == -1)
                {
                    this.goal = Main.freeSeat[32];
                    Main.FreeSeats[32] = this.no;
                }
                else if (Main.FreeSeats[33] == -1)
                {
                    this.goal = Main.freeSeat[33];
                    Main.FreeSeats[33] = this.no;
                }
                else if (Main.FreeSeats[34] == -1)
                {
                    this.goal = Main.freeSeat[34];
                    Main.FreeSeats[34] = this.no;
                }
                else if (Main.FreeSeats[35] == -1)
                {
                    this.goal = Main.freeSeat[35];
                    Main.FreeSeats[35] = this.no;
                }
                else if (Main.FreeSeats[36] == -1)
                {
                    this.goal = Main.freeSeat[36];
                    Main.FreeSeats[36] = this.no;
                }
                else
                {
                    // With all seven seats taken, the same release and wander steps as the 30%
                    // branch are used.
                    this.anim.SetBool("SitDown", false);
                    this.anim.SetBool("SitDown2", false);
                    for (int j = 0; j < Main.FreeSeats.Length; j++)
                    {
                        if (Main.FreeSeats[j] == this.no)
                        {
                            Main.FreeSeats[j] = (Main.sittingSeat[j] = -1);
                        }
                    }
                    seated = false;
                    this.goal = null;
                    this.goalPos = this.getEscapePos(pos0, 4f);
                }
            }
            if (!seated)
            {
                this.calcPath();
                this.isGoal = (this.isGoal2 = false);
                while (!this.isGoal && !this.isGoal2)
                {
                    yield return null;
                }
                // When the trip ends with isGoal2, the seat stays reserved with seated still
                // false. The short 2–3 second wait then returns to the top of the loop.
                if (this.isGoal2)
                {
                    this.personalSpace();
                    yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f) / Main.speed4);
                    continue;
                }
                // A goal whose name contains "Chair" counts as a seat. A wander trip has no goal
                // object, so it takes the else branch.
                if (this.goal && this.goal.name.IndexOf("Chair") >= 0)
                {
                    seated = true;
                    if (Main.English)
                    {
                        this.showTalkText("I'm fun.");
                    }
                    else
                    {
                        this.showTalkText("楽しい");
                    }
                    base.transform.position = this.goal.transform.position;
                    base.transform.rotation = this.goal.transform.rotation;
                    this.anim.SetBool("typing", true);
                    // The 20–50 second pause keeps the character seated much longer than the 6–10
                    // second wander pauses.
                    yield return new WaitForSeconds(UnityEngine.Random.Range(20f, 50f) / Main.speed4);
                }
                else
                {
                    this.personalSpace();
                    this.showTalkText(string.Empty);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
                }
            }
            else
            {
                // An already seated character that did not draw the 30% exit just keeps sitting
                // for another 6–10 seconds.
                this.showTalkText(string.Empty);
                yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
            }
        }
        yield break;
    }
    /// <summary>
    /// Walks to "/WayPoint/karate" under state 25, then on each pass either performs a move with a
    /// sound or wanders within the value 2 of the arrival point.
    /// </summary>
    private IEnumerator statekarateClub()
    {
        this.speed = UnityEngine.Random.Range(1.4f, 1.6f);
        this.stackPoint = 0;
        if (this.taikuNo != 0)
        {
            if (Main.English)
            {
                this.showTalkText("I'll go to\n the karate class");
            }
            else
            {
                this.showTalkText("空手の授業へ行きます");
            }
        }
        else if (Main.English)
        {
            this.showTalkText("I'll go to\n the karate club");
        }
        else
        {
            this.showTalkText("空手部へ行きます");
        }
        this.state = 25;
        this.goal = null;
        this.goalPos = GameObject.Find("/WayPoint/karate").transform.position;
        this.goalNo = -1;
        this.calcPath();
        this.isGoal = (this.isGoal2 = false);
        this.anim.SetBool("SitDown", false);
        this.anim.SetBool("SitDown2", false);
        while (!this.isGoal)
        {
            yield return null;
        }
        this.showTalkText(string.Empty);
        Vector3 pos0 = this.goalPos;
        int state0 = this.state;
        while (this.state == state0)
        {
            this.anim.SetBool("SitDown", false);
            // sel is checked against cumulative limits. It gives "Nage" with a shout for 0–1000
            // (about 10%), "Punch" for 1001–2500, "Kick2" for 2501–4000 and "Kick" for 4001–5500
            // (15% each), and a wander for the remaining 4499 values (about 45%).
            int sel = UnityEngine.Random.Range(0, 10000);
            if (sel <= 1000)
            {
                this.anim.SetTrigger("Nage");
                this.playSound(this.main.se27);
                if (Main.English)
                {
                    this.showTalkText("Seiyah!");
                }
                else
                {
                    this.showTalkText("せいや");
                }
            }
            else if (sel <= 2500)
            {
                this.anim.SetTrigger("Punch");
                this.playSound(this.main.se27);
            }
            else if (sel <= 4000)
            {
                this.anim.SetTrigger("Kick2");
                this.playSound(this.main.se27);
            }
            else if (sel <= 5500)
            {
                this.anim.SetTrigger("Kick");
                this.playSound(this.main.se27);
            }
            else
            {
                this.showTalkText(string.Empty);
                this.goalPos = this.getEscapePos(pos0, 2f);
                this.calcPath();
                this.isGoal = (this.isGoal2 = false);
                while (!this.isGoal && !this.isGoal2)
                {
                    yield return null;
                }
                this.personalSpace();
                // A wander that ends with isGoal2 waits here and skips the shared wait below. One
                // that ends with isGoal falls through to it, so each case waits exactly once.
                if (this.isGoal2)
                {
                    yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
                    continue;
                }
            }
            // Every move branch and any wander that reached isGoal waits 6–10 seconds before the
            // next draw.
            yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f) / Main.speed4);
        }
        // The loop exits when another state is assigned, and the sit flag is cleared on the way
        // out.
        this.anim.SetBool("SitDown", false);
        yield break;
    }
}
}
