/*
 * Runs each frame for characters that are not driven by input, in either a zombie mode or a normal
 * walking mode, and chooses the destinations they walk to. Zombie and Mob do their costly work
 * (camera distance, nearest-character lookup, look-at, LOD) only when timerFast has run down, then
 * step the character along path.corners toward goal or goalPos. They set isGoal when within 0.4
 * units of the destination and isGoal2 when the path is used up. The goal pickers only set goal,
 * goalPos, goalNo or goalBias; they build no path themselves. Free seats are shared through
 * Main.FreeSeats and Main.sittingSeat, which getFreeTimeGoal claims and releases and the seat
 * averages read.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Per-frame update in zombie mode. It clamps power and hungry to 0..100 and, on entry,
        /// moves state to 22 or 36. It then handles a hit from a fast mobile player, the throttled
        /// look and LOD work, close-range homing, a periodic path refresh and corner-by-corner
        /// walking. Each early return ends this frame's movement.
        /// </summary>
        private void Zombie()
        {
            // The zombie flags are reset every frame. The walking branch below sets ZomWalk or
            // ZomCrawl again only when the character actually takes a step, so a frame that
            // returns early keeps just the base Zombie flag.
            anim.SetBool("Zombie", true);
            anim.SetBool("ZomEat", false);
            anim.SetBool("ZomWalk", false);
            anim.SetBool("ZomCrawl", false);

            // The player-controlled character gets its status refreshed and a fixed speed of 2.
            if (no == playerNo)
            {
                playerStatusUpdate();
                speed = 2f;
            }
            // Power grows by speed per second on every frame. The path-following step subtracts
            // the same amount, so power only rises on frames that don't take that step.
            power += speed * Time.deltaTime;
            if (power >= 100f)
            {
                power = 100f;
            }
            if (power < 0f)
            {
                power = 0f;
            }
            // hungry is only clamped here, not raised. It grows in the path-following step at a
            // tenth of the speed rate, so speed 2 for one second adds 0.2.
            if (hungry >= 100f)
            {
                hungry = 100f;
            }
            if (hungry < 0f)
            {
                hungry = 0f;
            }
            // On entry into zombie mode (any state other than 22 or 36), coroutines are stopped so
            // earlier behaviour can't keep running. The state is chosen by type (36 for type 54),
            // newGoal picks a target, and movement starts on a later frame.
            if (state != 22 && state != 36)
            {
                StopAllCoroutines();
                if (type != 54)
                {
                    state = 22;
                }
                else
                {
                    state = 36;
                }
                newGoal();
            }
            else
            {
                // The three checks below apply the same hit when the player is mobile with
                // mobileNo 1, 6, 3 or 5, moving faster than 3 and within 1.5 units. getDamage2 is
                // called with the player as source and the player's forward direction, and nothing
                // else runs this frame.
                if (Main.chcc[playerNo].isMobile && (Main.chcc[playerNo].mobileNo == 1 || Main.chcc[playerNo].mobileNo == 6) && Main.chcc[playerNo].speed > 3f && UnityEngine.Vector3.Distance(transform.position, Main.ch[playerNo].transform.position) < 1.5f)
                {
                    getDamage2(playerNo, "Spine", playerTorso.transform.position, Main.ch[playerNo].transform.forward, 50f, 30f);
                    return;
                }
                if (Main.chcc[playerNo].isMobile && Main.chcc[playerNo].mobileNo == 3 && Main.chcc[playerNo].speed > 3f && UnityEngine.Vector3.Distance(transform.position, Main.ch[playerNo].transform.position) < 1.5f)
                {
                    getDamage2(playerNo, "Spine", playerTorso.transform.position, Main.ch[playerNo].transform.forward, 50f, 30f);
                    return;
                }
                if (Main.chcc[playerNo].isMobile && Main.chcc[playerNo].mobileNo == 5 && Main.chcc[playerNo].speed > 3f && UnityEngine.Vector3.Distance(transform.position, Main.ch[playerNo].transform.position) < 1.5f)
                {
                    getDamage2(playerNo, "Spine", playerTorso.transform.position, Main.ch[playerNo].transform.forward, 50f, 30f);
                    return;
                }
                // A frozen zombie only refreshes its LOD, and only when timerFast has run down,
                // after which the timer is reset to 1.
                if (freeze)
                {
                    if (timerFast <= 0f)
                    {
                        timerFast = 1f;
                        LOD();
                    }
                    return;
                }
                // Throttled work runs when timerFast reaches zero and sets it back to 1. It
                // measures the camera distance and finds the nearest character, and within 10
                // units of the camera it also runs the look-at and LOD updates.
                if (timerFast <= 0f)
                {
                    distCamera = UnityEngine.Vector3.Distance(cameraTransform.position, transform.position);
                    timerFast = 1f;
                    lookableNearestNo = GetNearest();
                    // If the first lookup returns an index whose Main.ch slot is null, the lookup
                    // is made once more.
                    if (lookableNearestNo >= 0 && Main.ch[lookableNearestNo] == null)
                    {
                        lookableNearestNo = GetNearest();
                    }
                    if (distCamera < 10f)
                    {
                        LookNearestCharacter();
                        LOD();
                    }
                }
                // Movement is skipped once the destination is reached, while an attack or eating
                // animation plays, or when speed is zero.
                if (isGoal || isAnime("ZomAttack") || isAnime("ZomEat") || speed == 0f)
                {
                    return;
                }
                // Close-range homing toward a target character (goalNo) that is not jumping and is
                // within 1.5 units. The zombie turns toward it and steps along its own forward
                // direction instead of following the path. The forward vector borrows the vertical
                // part of the direction to the goal, so the step can rise or drop with it.
                if (timerFast <= 0f && goalNo >= 0 && !Main.chcc[goalNo].isJump && UnityEngine.Vector3.Distance(transform.position, goal.transform.position) < 1.5f)
                {
                    // The rotation is flattened to yaw only and lerped by 10 × deltaTime ×
                    // Main.speed4. At 60 fps with speed4 of 1, each frame closes about a sixth of
                    // the remaining angle.
                    Quaternion rot = Quaternion.LookRotation(goal.transform.position - transform.position);
                    rot = Quaternion.Euler(0f, rot.eulerAngles.y, 0f);
                    transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 10f * Main.speed4);
                    Vector3 toGoal = (goal.transform.position - transform.position).normalized;
                    Vector3 forward = transform.forward;
                    forward.y = toGoal.y;
                    forward = forward.normalized;
                    // The step length is speed × Main.speed2 × Main.speed4 per second. For speed 2
                    // with both multipliers at 1, that is 2 units per second, about 0.033 per
                    // frame at 60 fps.
                    transform.position = transform.position + forward * Time.deltaTime * speed * Main.speed2 * Main.speed4;
                    return;
                }
                // When timer has run down, it is reset to 1.5 seconds. If the goal object has
                // drifted 1 unit or more from the stored goalPos, goalPos takes the new position,
                // goal is cleared and calcPath is called.
                if (timer <= 0f)
                {
                    timer = 1.5f;
                    if (goal && UnityEngine.Vector3.Distance(goal.transform.position, goalPos) >= 1f)
                    {
                        goalPos = goal.transform.position;
                        goal = null;
                        calcPath();
                    }
                }
                // Arrival test: a height difference under 1.5 units is ignored, while a larger one
                // keeps the full 3D distance. Within 0.4 units the character snaps to the
                // destination and sets isGoal. Example: a goal 1.0 above and 0.3 away across gives
                // distance 0.3 and arrives; 2.0 above gives about 2.02 and does not.
                float dist = 0f;
                Vector3 position = transform.position;
                // With goalNo set, the goal transform is the destination; otherwise goalPos is.
                if (goalNo >= 0)
                {
                    if (Mathf.Abs(position.y - goal.transform.position.y) < 1.5f)
                    {
                        position.y = goal.transform.position.y;
                    }
                    dist = UnityEngine.Vector3.Distance(position, goal.transform.position);
                    if (dist < 0.4f)
                    {
                        transform.position = goal.transform.position;
                        isGoal = true;
                        return;
                    }
                }
                else
                {
                    if (Mathf.Abs(position.y - goalPos.y) < 1.5f)
                    {
                        position.y = goalPos.y;
                    }
                    dist = UnityEngine.Vector3.Distance(position, goalPos);
                    if (dist < 0.4f)
                    {
                        transform.position = goalPos;
                        isGoal = true;
                        return;
                    }
                }
                // An empty path leaves nowhere to walk, so isGoal2 is set and the speed parameter
                // is zeroed.
                if (path.corners.Length == 0)
                {
                    isGoal2 = true;
                    if (anim && anim.enabled)
                    {
                        anim.SetFloat("speed", 0f);
                    }
                }
                else
                {
                    // index is clamped into the corner range, so a path with fewer corners than
                    // the current index can't cause an out-of-range access.
                    if (index > path.corners.Length - 1)
                    {
                        index = path.corners.Length - 1;
                    }
                    if (index < 0)
                    {
                        index = 0;
                    }
                    position = transform.position;
                    dist = 0f;
                    if (Mathf.Abs(position.y - path.corners[index].y) < 1.5f)
                    {
                        position.y = path.corners[index].y;
                    }
                    dist = UnityEngine.Vector3.Distance(position, path.corners[index]);
                    // Within 0.2 units of the current corner, the zombie snaps onto it and moves
                    // on to the next corner, or sets isGoal2 at the last one. The frame ends
                    // there, so no step is taken on a snap frame.
                    if (dist < 0.2f)
                    {
                        transform.position = path.corners[index];
                        if (index < path.corners.Length - 1)
                        {
                            index++;
                        }
                        else
                        {
                            isGoal2 = true;
                        }
                        return;
                    }
                    // A crouching zombie uses the crawl flag and moves at 0.3 of the normal speed
                    // below.
                    if (isCrouch)
                    {
                        anim.SetBool("Zombie", true);
                        anim.SetBool("ZomEat", false);
                        anim.SetBool("ZomWalk", false);
                        anim.SetBool("ZomCrawl", true);
                    }
                    else
                    {
                        anim.SetBool("Zombie", true);
                        anim.SetBool("ZomEat", false);
                        anim.SetBool("ZomWalk", true);
                        anim.SetBool("ZomCrawl", false);
                    }
                    // Any dance or hug animation is cut to idle at once, so the walk doesn't play
                    // over it.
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
                    // Rotation and position are set together with SetPositionAndRotation. The step
                    // uses the forward direction from before the lerp, with its vertical part
                    // taken from the direction to the corner.
                    Quaternion rot = Quaternion.LookRotation(path.corners[index] - transform.position);
                    rot = Quaternion.Euler(0f, rot.eulerAngles.y, 0f);
                    rot = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 10f * Main.speed4);
                    Vector3 toCorner = (path.corners[index] - transform.position).normalized;
                    Vector3 forward = transform.forward;
                    forward.y = toCorner.y;
                    forward = forward.normalized;
                    Vector3 newPos;
                    if (isCrouch)
                    {
                        // Example: speed 2 with both multipliers at 1, while crouching, gives 0.6
                        // units per second.
                        newPos = transform.position + forward * Time.deltaTime * speed * Main.speed2 * Main.speed4 * 0.3f;
                    }
                    else
                    {
                        newPos = transform.position + forward * Time.deltaTime * speed * Main.speed2 * Main.speed4;
                    }
                    transform.SetPositionAndRotation(newPos, rot);
                    // Walking spends power at the same rate it regenerates above, and raises
                    // hungry at a tenth of that rate.
                    power -= speed * Time.deltaTime;
                    hungry += speed * Time.deltaTime * 0.1f;
                }
            }
        }

        /// <summary>
        /// Creates, places or destroys the kasa object on playerTorso, based on state, pose,
        /// equipment, costume and main.whether. A new one needs main.whether of 1, no existing
        /// kasa, and no hit within 30 units straight up on layer mask 1. An existing one is
        /// destroyed when the upward ray hits a collider not named "Umbrella".
        /// </summary>
        private void updateKasa()
        {
            // In states 51, 9, 44 or 10 no kasa is kept.
            if (state == 51 || state == 9 || state == 44 || state == 10)
            {
                if (kasa != null)
                {
                    Destroy(kasa);
                }
                return;
            }
            // If any of these flags or sex, model and cosNo combinations apply, or no equals
            // Main.chcc[2].isStraddle, the kasa is destroyed and nothing else is done.
            if (isExit || isDead || isMobile || isSki || sitType > 0 || isCrouch || isSitdown || inPool || type >= 50 || main.whether == 0 || type == 45 || no == Main.chcc[2].isStraddle || isAimWeapon() || isSwingWeapon() || (sex == 0 && cosNo == 3) || (sex == 0 && model == 0 && cosNo >= 32 && cosNo <= 35) || (sex == 0 && model == 1 && cosNo == 32) || (sex == 1 && cosNo == 1))
            {
                if (kasa != null)
                {
                    Destroy(kasa);
                }
                return;
            }
            // The resource "Umbrella" is used for sex 1 or types 1 to 3, and "Umbrella2" for
            // everyone else; either is parented to the torso.
            if (main.whether == 1 && kasa == null && !Physics.Raycast(transform.position, Vector3.up, out hit, 30f, 1))
            {
                if (sex == 1 || (type >= 1 && type <= 3))
                {
                    kasa = Instantiate<GameObject>((GameObject)Resources.Load("Umbrella"), this.playerTorso.transform);
                }
                else
                {
                    kasa = Instantiate<GameObject>((GameObject)Resources.Load("Umbrella2"), this.playerTorso.transform);
                }
                // Strips the "(Clone)" suffix that Instantiate adds, leaving the name of the
                // resource.
                kasa.name = kasa.name.Replace("(Clone)", string.Empty);
                // These cases get their own local position and rotation on the torso; all others
                // use the default placement below.
                if (type == 47 || type == 45 || (sex == 0 && model >= 2))
                {
                    kasa.transform.localPosition = new Vector3(-0.68f, 0.162f, 0.162f);
                    kasa.transform.localRotation = Quaternion.Euler(-178f, 90f, -5.7f);
                    return;
                }
                kasa.transform.localPosition = new Vector3(-0.13f, 0.774f, 0.296f);
                kasa.transform.localRotation = Quaternion.Euler(-90f, 0f, 68.454f);
                return;
            }
            else if (main.whether == 1 && kasa != null && Physics.Raycast(transform.position, Vector3.up, out hit, 30f, 1) && hit.collider.name != "Umbrella")
            {
                Destroy(kasa);
            }
        }

        /// <summary>
        /// Per-frame update for a regular character; a frozen one does nothing. Otherwise it runs
        /// the throttled updates and reacts to a fast mobile player passing close. A seated
        /// character is kept aligned with its seat. Any other character walks along path.corners
        /// toward goalPos unless a gesture animation, communication or wait holds it.
        /// </summary>
        private void Mob()
        {
            if (freeze)
            {
                return;
            }
            // Throttled work runs once timerFast reaches zero: kasa update, camera distance and
            // nearest character. Within 10 units of the camera it also runs the look-at, balloon
            // and LOD updates.
            if (timerFast <= 0f)
            {
                updateKasa();
                distCamera = UnityEngine.Vector3.Distance(cameraTransform.position, transform.position);
                timerFast = 1f;
                lookableNearestNo = GetNearest();
                if (distCamera < 10f)
                {
                    LookNearestCharacter();
                    BaloonUpdate();
                    LOD();
                }
            }
            // Fires when the player is mobile, faster than 2, within 1.3 units, and this character
            // is not already in state 2. The character targets the player, shows a warning line,
            // and lowers its reputation of the player by 10 through setReputation. It then
            // switches to state 2 and picks a new goal; the state check keeps this from repeating
            // every frame while the player stays close.
            if (Main.chcc[playerNo].isMobile && state != 2 && Main.chcc[playerNo].speed > 2f && getDistance(playerNo) < 1.3f)
            {
                targetNo = playerNo;
                if (Main.English)
                {
                    showTalkText("Be carefull!");
                }
                else
                {
                    showTalkText("あぶない");
                }
                setReputation(no, playerNo, -10f);
                state = 2;
                newGoal();
            }
            else if (isGoal && (goal != null) && anim && isAnime("SitDown"))
            {
                transform.rotation = goal.transform.rotation;
            }
            else
            {
                // The speed parameter is zeroed first and only set back to the walking value once
                // every check below passes, so any early return leaves the character idle.
                if (anim && anim.enabled)
                {
                    anim.SetFloat("speed", 0f);
                }
                if (isGoal)
                {
                    return;
                }
                if (isCommunicate)
                {
                    return;
                }
                // While any of these animations or the SitDown to idle transition is playing, the
                // character stays where it is.
                if (anim && anim.enabled)
                {
                    if (anim.GetBool("SitDown"))
                    {
                        return;
                    }
                    if (isAnime("SitDown"))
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
                    if (isAnimeTransit("SitDown -> idle"))
                    {
                        return;
                    }
                }
                // Cleared only after the checks, so a character still in a sitting animation keeps
                // the flag.
                anim.SetBool("SitDown", false);
                if (wait)
                {
                    return;
                }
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
                    anim.SetBool("Sleep", false);
                    anim.SetBool("SitDown", false);
                    anim.SetBool("SitDown2", false);
                    anim.SetBool("SitDown3", false);
                    // The animator speed uses the same multiplier as the step below, keeping the
                    // walk animation matched to the distance travelled.
                    anim.SetFloat("speed", speed * Main.speed2 * Main.speed4);
                }
                // Same arrival rule as zombie mode: height is ignored under 1.5 units, and the
                // character snaps and sets isGoal within 0.4. Mob mode measures only against
                // goalPos, never against goal.
                Vector3 position = transform.position;
                if (Mathf.Abs(position.y - goalPos.y) < 1.5f)
                {
                    position.y = goalPos.y;
                }
                float dist = UnityEngine.Vector3.Distance(position, goalPos);
                if (dist < 0.4f)
                {
                    transform.position = goalPos;
                    isGoal = true;
                    return;
                }
                if (path.corners.Length == 0)
                {
                    isGoal2 = true;
                    if (anim && anim.enabled)
                    {
                        anim.SetFloat("speed", 0f);
                    }
                }
                else
                {
                    if (index > path.corners.Length - 1)
                    {
                        index = path.corners.Length - 1;
                    }
                    if (index < 0)
                    {
                        index = 0;
                    }
                    position = transform.position;
                    if (Mathf.Abs(position.y - path.corners[index].y) < 1.5f)
                    {
                        position.y = path.corners[index].y;
                    }
                    dist = UnityEngine.Vector3.Distance(position, path.corners[index]);
                    // The corner threshold here is 0.3 rather than the zombie's 0.2. Reaching the
                    // last corner also zeroes the speed parameter.
                    if (dist < 0.3f)
                    {
                        transform.position = path.corners[index];
                        if (index < path.corners.Length - 1)
                        {
                            index++;
                        }
                        else
                        {
                            isGoal2 = true;
                            if (anim && anim.enabled)
                            {
                                anim.SetFloat("speed", 0f);
                            }
                        }
                        return;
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
                    // Rotation is set outright rather than lerped, and the step follows the true
                    // direction to the corner, vertical part included. Example: speed 1 with both
                    // multipliers at 1 moves 1 unit per second.
                    Quaternion rot = Quaternion.LookRotation(path.corners[index] - transform.position);
                    rot = Quaternion.Euler(0f, rot.eulerAngles.y, 0f);
                    transform.rotation = rot;
                    Vector3 toCorner = (path.corners[index] - transform.position).normalized;
                    transform.position = transform.position + toCorner * Time.deltaTime * speed * Main.speed2 * Main.speed4;
                }
            }
        }

        /// <summary>
        /// Picks one of ten destinations from a uniform 0 to 9 and stores it in goal; goalPos is
        /// not touched. Types 45 and 47 turn 9 (own desk) into 8, and sex 1 turns 7 (toilet03) into
        /// 0, giving 8 or 0 a 2 in 10 chance in those cases. A path that matches no active object
        /// leaves goal null.
        /// </summary>
        private void getEscapeGoal()
        {
            int pick = UnityEngine.Random.Range(0, 10);
            if (type == 45 && pick == 9)
            {
                pick = 8;
            }
            if (type == 47 && pick == 9)
            {
                pick = 8;
            }
            if (pick == 7 && sex == 1)
            {
                pick = 0;
            }
            if (pick == 0)
            {
                goal = GameObject.Find("/School/TeacherRoom/Chair");
            }
            if (pick == 1)
            {
                goal = GameObject.Find("/School/shop2");
            }
            if (pick == 2)
            {
                goal = GameObject.Find("/WayPoint/way");
            }
            if (pick == 3)
            {
                goal = GameObject.Find("/WayPoint/way2");
            }
            if (pick == 4)
            {
                goal = GameObject.Find("/WayPoint/way3");
            }
            if (pick == 5)
            {
                goal = GameObject.Find("/WayPoint/way4");
            }
            if (pick == 6)
            {
                goal = GameObject.Find("/WayPoint/way5");
            }
            if (pick == 7)
            {
                goal = toilet03;
            }
            if (pick == 8)
            {
                goal = GameObject.Find("/WayPoint/SpawnP");
            }
            if (pick == 9)
            {
                goal = getMyDesk(no);
            }
        }

        /// <summary>
        /// Chooses a free-time destination by character type and sets goal, goalPos or goalNo. It
        /// first releases any free seat this character holds but is more than 2 units away from.
        /// Type 2 then goes to a fixed chair and type 1 to a teacher-room chair chosen by its
        /// offset from Main.TeacherStartNo. Type 4 uses the nurse waypoints or getEscapePos, types
        /// 3 and 5 use waypoints or seats, and every other type has a wider mix.
        /// </summary>
        private void getFreeTimeGoal()
        {
            // A released seat has both FreeSeats and sittingSeat set back to -1, so it can be
            // claimed again.
            for (int i = 0; i < Main.FreeSeats.Length; i++)
            {
                if (Main.FreeSeats[i] == no && 2f < UnityEngine.Vector3.Distance(transform.position, GameObject.Find("/School/FreeSeat/Chair (" + i + ")").transform.position))
                {
                    Main.FreeSeats[i] = (Main.sittingSeat[i] = -1);
                }
            }
            if (type == 2)
            {
                goal = GameObject.Find("/School/shopChair");
                return;
            }
            // Only offsets 0 to 5 from Main.TeacherStartNo have a chair here; any other type 1
            // character returns with goal unchanged.
            if (type == 1)
            {
                if (no == Main.TeacherStartNo)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair");
                    return;
                }
                if (no == Main.TeacherStartNo + 1)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair (1)");
                    return;
                }
                if (no == Main.TeacherStartNo + 2)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair (2)");
                    return;
                }
                if (no == Main.TeacherStartNo + 3)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair (3)");
                    return;
                }
                if (no == Main.TeacherStartNo + 4)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair (4)");
                    return;
                }
                if (no == Main.TeacherStartNo + 5)
                {
                    goal = GameObject.Find("/School/TeacherRoom/Chair (5)");
                    return;
                }
            }
            else
            {
                // This first draw from 0 to 13 is replaced inside every branch below, each with
                // its own range.
                int pick = UnityEngine.Random.Range(0, 14);
                if (type == 4)
                {
                    // Type 4 draws from 0 to 9999. Below 3000 (30%) it gets a getEscapePos point
                    // around the nurse4 waypoint with radius argument 1.5, 3000 to 4999 (20%) the
                    // nurse waypoint, and the remaining 50% getEscapePos(5f).
                    pick = UnityEngine.Random.Range(0, 10000);
                    if (pick < 3000)
                    {
                        goal = null;
                        goalPos = getEscapePos(GameObject.Find("/WayPoint/nurse4").transform.position, 1.5f);
                        return;
                    }
                    if (pick < 5000)
                    {
                        goal = GameObject.Find("/WayPoint/nurse");
                        return;
                    }
                    goal = null;
                    goalPos = getEscapePos(5f);
                    return;
                }
                else if (type == 3 || type == 5)
                {
                    // Types 3 and 5 draw from 0 to 8. Values 0 to 4 pick a waypoint (5 in 9), 5
                    // and 6 a free seat (2 in 9), and 7 and 8 getEscapePos(5f) (2 in 9).
                    pick = UnityEngine.Random.Range(0, 9);
                    goal = null;
                    if (pick == 0)
                    {
                        goal = GameObject.Find("/WayPoint/way");
                        return;
                    }
                    if (pick == 1)
                    {
                        goal = GameObject.Find("/WayPoint/way2");
                        return;
                    }
                    if (pick == 2)
                    {
                        goal = GameObject.Find("/WayPoint/way3");
                        return;
                    }
                    if (pick == 3)
                    {
                        goal = GameObject.Find("/WayPoint/way4");
                        return;
                    }
                    if (pick == 4)
                    {
                        goal = GameObject.Find("/WayPoint/way5");
                        return;
                    }
                    if (pick >= 5 && pick <= 6)
                    {
                        // The seat search makes up to twice FreeSeats.Length random draws from 0
                        // to seatMax inclusive, which is 10, or 26 in state 16. The first seat
                        // whose FreeSeats entry is -1 gets this character's no, and its
                        // sittingSeat is set to -1, so sumSeatEval counts it but sumSeatEvalNow
                        // does not. If no draw finds one, goal is still null and the character
                        // falls back to its desk.
                        int seatMax = 10;
                        if (state == 16)
                        {
                            seatMax = 26;
                        }
                        for (int i = 0; i < Main.FreeSeats.Length * 2; i++)
                        {
                            int seat = UnityEngine.Random.Range(0, seatMax + 1);
                            if (Main.FreeSeats[seat] == -1)
                            {
                                goal = GameObject.Find("/School/FreeSeat/Chair (" + seat + ")");
                                Main.FreeSeats[seat] = no;
                                Main.sittingSeat[seat] = -1;
                                break;
                            }
                        }
                        if (goal == null)
                        {
                            goal = getMyDesk(no);
                            return;
                        }
                    }
                    else
                    {
                        goal = null;
                        goalPos = getEscapePos(5f);
                        return;
                    }
                }
                else
                {
                    // The remaining types draw from 0 to 13. Sex 1 turns 5 (toilet03) into 11,
                    // which lands in the getEscapePos branch.
                    goal = null;
                    pick = UnityEngine.Random.Range(0, 14);
                    if (pick == 5 && sex == 1)
                    {
                        pick = 11;
                    }
                    // A character with a lover, on a roll below 3000 of 10000 (30%), follows the
                    // lover through goalNo and skips the pick.
                    if (lover >= 0 && UnityEngine.Random.Range(0, 10000) < 3000)
                    {
                        goalNo = lover;
                        if (Main.English)
                        {
                            showTalkText("I love someone");
                        }
                        else
                        {
                            showTalkText("好き");
                        }
                    }
                    else
                    {
                        // Power below 30 forces pick 9, which is the free-seat branch.
                        if (power < 30f)
                        {
                            if (Main.English)
                            {
                                showTalkText("I'm tired");
                            }
                            else
                            {
                                showTalkText("疲れたあ");
                            }
                            pick = 9;
                        }
                        // b is a random offset of up to 0.5 units on x and z. It is stored in
                        // goalBias only for waypoint and toilet03 goals; every other branch here
                        // leaves goalBias at zero.
                        Vector3 b = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
                        goalBias = Vector3.zero;
                        if (pick == 0)
                        {
                            goal = GameObject.Find("/WayPoint/way");
                            goalBias = b;
                            return;
                        }
                        if (pick == 1)
                        {
                            goal = GameObject.Find("/WayPoint/way2");
                            goalBias = b;
                            return;
                        }
                        if (pick == 2)
                        {
                            goal = GameObject.Find("/WayPoint/way3");
                            goalBias = b;
                            return;
                        }
                        if (pick == 3)
                        {
                            goal = GameObject.Find("/WayPoint/way4");
                            goalBias = b;
                            return;
                        }
                        if (pick == 4)
                        {
                            goal = GameObject.Find("/WayPoint/way5");
                            goalBias = b;
                            return;
                        }
                        if (pick == 5)
                        {
                            goal = toilet03;
                            goalBias = b;
                            return;
                        }
                        // Picks 6 and 7 need a LoveMaxNo that is set, is not this character, is of
                        // type below 50 and is not dead. Pick 6 also needs LoveMax above 40 and
                        // walks to where that character stands now, stored in goalPos. Pick 7
                        // needs LoveMax above 60 and follows the character through goalNo. When
                        // its test fails, 6 or 7 ends in the final else with getEscapePos(5f).
                        if (pick == 6 && LoveMaxNo >= 0 && LoveMax > 40f && LoveMaxNo != no && murderNo != LovedMaxNo && Main.chcc[LoveMaxNo].type < 50 && !Main.chcc[LoveMaxNo].isDead)
                        {
                            goalPos = Main.ch[LoveMaxNo].transform.position;
                            if (Main.English)
                            {
                                showTalkText("Have a crush\n on someone");
                                return;
                            }
                            showTalkText("気になる");
                            return;
                        }
                        else if (pick == 7 && LoveMaxNo >= 0 && LoveMax > 60f && LoveMaxNo != no && murderNo != LovedMaxNo && Main.chcc[LoveMaxNo].type < 50 && !Main.chcc[LoveMaxNo].isDead)
                        {
                            goalNo = LoveMaxNo;
                            if (Main.English)
                            {
                                showTalkText("I've feelings");
                                return;
                            }
                            showTalkText("好きかも");
                            return;
                        }
                        else
                        {
                            // Pick 8 goes to this character's desk, or to getEscapePos(5f) when
                            // getMyDesk returns null.
                            if (pick == 8)
                            {
                                goal = getMyDesk(no);
                                if (goal == null)
                                {
                                    goalPos = getEscapePos(5f);
                                    return;
                                }
                            }
                            else if (pick >= 9 && pick <= 10)
                            {
                                // Same seat search as for types 3 and 5. Since goal was cleared at
                                // the start of this branch, a failed search falls back to the
                                // desk.
                                int seatMax = 10;
                                if (state == 16)
                                {
                                    seatMax = 26;
                                }
                                for (int j = 0; j < Main.FreeSeats.Length * 2; j++)
                                {
                                    int seat = UnityEngine.Random.Range(0, seatMax + 1);
                                    if (Main.FreeSeats[seat] == -1)
                                    {
                                        goal = GameObject.Find("/School/FreeSeat/Chair (" + seat + ")");
                                        Main.FreeSeats[seat] = no;
                                        Main.sittingSeat[seat] = -1;
                                        break;
                                    }
                                }
                                if (goal == null)
                                {
                                    goal = getMyDesk(no);
                                    return;
                                }
                            }
                            else
                            {
                                goal = null;
                                goalPos = getEscapePos(5f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks an escape destination from 0 to 10 after clearing goal. 0 to 4 are waypoints, 5
        /// the teacher-room chair with a shout, 6 toilet03 (sex 1 turns it into 10), 7 the current
        /// position of LoveMaxNo with a call for help, 8 the desk, and 9 getEscapePos(10f). 10, or
        /// a 7 whose checks fail, gives getEscapePos(20f), so for sex 1 that outcome has a 2 in 11
        /// chance before 7 fails.
        /// </summary>
        private void getEscapeGoalPos()
        {
            goal = null;
            int pick = UnityEngine.Random.Range(0, 11);
            if (sex == 1 && pick == 6)
            {
                pick = 10;
            }
            if (pick == 0)
            {
                goal = GameObject.Find("/WayPoint/way");
                return;
            }
            if (pick == 1)
            {
                goal = GameObject.Find("/WayPoint/way2");
                return;
            }
            if (pick == 2)
            {
                goal = GameObject.Find("/WayPoint/way3");
                return;
            }
            if (pick == 3)
            {
                goal = GameObject.Find("/WayPoint/way4");
                return;
            }
            if (pick == 4)
            {
                goal = GameObject.Find("/WayPoint/way5");
                return;
            }
            if (pick == 5)
            {
                if (Main.English)
                {
                    showTalkText("Teacher!");
                }
                else
                {
                    showTalkText("先生！");
                }
                goal = GameObject.Find("/School/TeacherRoom/Chair");
                return;
            }
            if (pick == 6)
            {
                goal = toilet03;
                return;
            }
            if (pick == 7 && LoveMaxNo >= 0 && LoveMaxNo != no && murderNo != LovedMaxNo && Main.chcc[LoveMaxNo].type < 50 && !Main.chcc[LoveMaxNo].isDead)
            {
                goalPos = Main.ch[LoveMaxNo].transform.position;
                if (Main.English)
                {
                    showTalkText("Help me");
                    return;
                }
                showTalkText("助けて");
                return;
            }
            else if (pick == 8)
            {
                goal = getMyDesk(no);
                return;
            }
            else if (pick == 9)
            {
                goalPos = getEscapePos(10f);
                return;
            }
            else
            {
                goalPos = getEscapePos(20f);
                return;
            }
        }
        /// <summary>
        /// Average reputation this character holds toward the characters recorded in FreeSeats from
        /// start to end inclusive. Seat sno, empty seats (-1) and seats holding this character are
        /// skipped. The divisor is the whole range length, so skipped seats count as zero. Example:
        /// range 0 to 3 with two occupants rated 20 and 40 gives 60 / 4 = 15.
        /// </summary>
        private float sumSeatEval(int sno, int start, int end)
        {
            float sum = 0f;
            for (int i = start; i <= end; i++)
            {
                if (i != sno && Main.FreeSeats[i] >= 0)
                {
                    if (Main.FreeSeats[i] != this.no)
                    {
                        sum += reputation[Main.FreeSeats[i]];
                    }
                }
            }
            return sum / (end - start + 1);
        }
        /// <summary>
        /// Same average, but reads Main.sittingSeat instead of Main.FreeSeats.
        /// </summary>
        private float sumSeatEvalNow(int sno, int start, int end)
        {
            float sum = 0f;
            for (int i = start; i <= end; i++)
            {
                if (i != sno)
                {
                    if (Main.sittingSeat[i] >= 0)
                    {
                        if (Main.sittingSeat[i] != this.no)
                        {
                            sum += reputation[Main.sittingSeat[i]];
                        }
                    }
                }
            }
            return sum / (end - start + 1);
        }

        /// <summary>
        /// Builds the display name for character no2. An empty slot gives an empty string, and
        /// either mask item in holdItem2 gives a fixed unknown label. Otherwise the user-set lover
        /// or user name from main.env1 is used when it is non-empty, then fixed names for certain
        /// types, then a fixed full name for a sex 1 player. Any other character gets first and
        /// last names from getFname and getLname.
        /// </summary>
        public string getName(int no2)
        {
            if (Main.chcc[no2] == null)
            {
                return string.Empty;
            }
            if (Main.chcc[no2].holdItem2 != null)
            {
                if (Main.chcc[no2].holdItem2.name == "Anbumask")
                {
                    if (Main.English)
                    {
                        return "Unknown";
                    }
                    return "不明";
                }
                else if (Main.chcc[no2].holdItem2.name == "Anbumask2")
                {
                    if (Main.English)
                    {
                        return "Unknown";
                    }
                    return "不明";
                }
            }
            // Custom names apply only when main and env1 exist and the stored string is non-empty;
            // otherwise the checks fall through to the type names.
            if (no2 == Main.chcc[playerNo].lover && main != null && main.env1 != null && main.env1.loverName != null && main.env1.loverName != string.Empty)
            {
                return main.env1.loverName;
            }

            else if (no2 == playerNo && main != null && main.env1 != null && main.env1.userName != null && main.env1.userName != string.Empty)
            {
                return main.env1.userName;
            }
            else if (Main.chcc[no2].type == 45 || Main.chcc[no2].type == 52)
            {
                return "Sakura";
            }
            else if (Main.chcc[no2].type == 47 || Main.chcc[no2].type == 53)
            {
                return "Naoko";
            }
            else if (Main.English)
            {
                if (Main.chcc[no2].type == 48 || Main.chcc[no2].type == 55)
                {
                    return "Bad boy";
                }
                else if (Main.chcc[no2].type == 46 || Main.chcc[no2].type == 57)
                {
                    return "Bad girl";
                }
                else if (Main.chcc[no2].type == 49 || Main.chcc[no2].type == 56)
                {
                    return "Reimu";
                }
            }
            else
            {
                if (Main.chcc[no2].type == 46 || Main.chcc[no2].type == 57)
                {
                    return "女不良";
                }
                else if (Main.chcc[no2].type == 48 || Main.chcc[no2].type == 55)
                {
                    return "不良";
                }
                else if (Main.chcc[no2].type == 49 || Main.chcc[no2].type == 56)
                {
                    return "霊夢";
                }
            }
            if (no2 == playerNo && Main.chcc[no2].sex == 1)
            {
                if (Main.English)
                {
                    return "Satoshi Itoh";
                }
                return "伊藤 さとし";
            }
            // The English order is getLname, a space, then getFname. The other order joins
            // getFname and getLname with nothing between them.
            if (Main.English)
            {
                return this.getLname(no2) + " " + this.getFname(no2);
            }
            return this.getFname(no2) + string.Empty + this.getLname(no2);

        }

        /// <summary>
        /// Follows getName's order with two differences: the mask check applies only when no2 is
        /// the player, and the sex 1 player check comes before the type names. Otherwise the fname
        /// field indexes Main.fnamesE or Main.fnames, so it must be a valid index into both tables.
        /// </summary>
        public string getFname(int no2)
        {
            if (Main.chcc[no2] == null)
            {
                return string.Empty;
            }
            if (no2 == playerNo)
            {
                if (Main.chcc[no2].holdItem2 != null)
                {
                    if (Main.chcc[no2].holdItem2.name == "Anbumask")
                    {
                        if (Main.English)
                        {
                            return "Unknown";
                        }
                        return "不明";
                    }
                    else if (Main.chcc[no2].holdItem2.name == "Anbumask2")
                    {
                        if (Main.English)
                        {
                            return "Unknown";
                        }
                        return "不明";
                    }
                }

            }
            if (no2 == Main.chcc[playerNo].lover && main != null && main.env1 != null && main.env1.loverName != null && main.env1.loverName != string.Empty)
            {
                return main.env1.loverName;
            }
            else if (no2 == playerNo && main != null && main.env1 != null && main.env1.userName != null && main.env1.userName != string.Empty)
            {
                return main.env1.userName;
            }
            else if (no2 == playerNo && Main.chcc[no2].sex == 1)
            {
                if (Main.English)
                {
                    return "Itoh";
                }
                return "伊藤";
            }
            else if (Main.chcc[no2].type == 45 || Main.chcc[no2].type == 52)
            {
                return "Sakura";
            }
            else if (Main.chcc[no2].type == 47 || Main.chcc[no2].type == 53)
            {
                return "Naoko";
            }
            else if (Main.English)
            {
                if (Main.chcc[no2].type == 48 || Main.chcc[no2].type == 55)
                {
                    return "Bad boy";
                }
                else if (Main.chcc[no2].type == 46 || Main.chcc[no2].type == 57)
                {
                    return "Bad girl";
                }
                else if (Main.chcc[no2].type == 49 || Main.chcc[no2].type == 56)
                {
                    return "Reimu";
                }
            }
            else
            {
                if (Main.chcc[no2].type == 46 || Main.chcc[no2].type == 57)
                {
                    return "女不良";
                }
                else if (Main.chcc[no2].type == 48 || Main.chcc[no2].type == 55)
                {
                    return "不良";
                }
                else if (Main.chcc[no2].type == 49 || Main.chcc[no2].type == 56)
                {
                    return "霊夢";
                }
            }
            if (Main.English)
            {
                return Main.fnamesE[Main.chcc[no2].fname];
            }
            return Main.fnames[Main.chcc[no2].fname];
        }
    }
}
