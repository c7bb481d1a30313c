/*
 * Gives each character a display name, reads and changes how much one character rates another
 * (kept between -100 and 700), and turns characters toward points or each other on the yaw axis
 * only. The hug and kiss coroutines chain these helpers: they freeze both partners, face them,
 * snap their positions, play the animation, then raise emotion and mutual reputation, and kiss
 * also makes nearby witnesses react. All work across characters goes through the shared Main.ch
 * transforms and Main.chcc components, indexed by character number, while this instance's own
 * index is the field no. Position nudges and escape targets enable the NavMeshAgent, sample the
 * NavMesh, and leave the agent disabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// キャラクターの名前を取得
        /// </summary>
        public string getLname(int no)
        {
            //キャラクターが消失していたら、何も返さない
            if (Main.chcc[no] == null)
            {
                // An empty slot gives an empty string, and this return must come first because
                // every later check reads Main.chcc[no].
                return string.Empty;
            }

            //キャラクターが透明人間だったら、「不明」と返す
            if (no == playerNo && Main.chcc[no].holdItem2 != null && Main.chcc[no].holdItem2.name == "Anbumask")
            {
                // The mask hides only the player: the test requires no == playerNo, so any other
                // character holding this item falls through to its normal name.
                if (Main.English)
                {
                    return "Unknown";
                }
                else
                {
                    return "不明";
                }
            }

            //キャラクターが透明人間（別のマスク）だったら、「不明」と返す
            if (no == playerNo && Main.chcc[no].holdItem2 != null && Main.chcc[no].holdItem2.name == "Anbumask2")
            {
                // The second mask item works exactly like the first one.
                if (Main.English)
                {
                    return "Unknown";
                }
                else
                {
                    return "不明";

                }
            }

            //キャラクターが恋人だったら（恋人の名前を使用している場合）、恋人の名前を返す
            if (no == Main.chcc[playerNo].lover && main != null && main.env1 != null && main.env1.loverName != null && main.env1.loverName != string.Empty)
            {
                // The lover's custom name takes priority over every later rule, including the
                // fixed names by index. It applies only when the player's lover field points at
                // this index and loverName is set and not empty.
                return main.env1.loverName;

            }

            //キャラクターが主人公だったら（主人公の名前を使用している場合）、主人公の名前を返す
            if (no == playerNo && main != null && main.env1 != null && main.env1.userName != null && main.env1.userName != string.Empty)
            {
                // A custom userName that is not empty replaces the player's default name. With
                // none set, a player with sex 1 gets the built-in default below, and any other
                // player falls through to the generic lookup.
                return main.env1.userName;
            }

            //キャラクターが主人公だったら、主人公の名前「さとし」を返す
            if (no == playerNo && Main.chcc[no].sex == 1)
            {
                if (Main.English)
                {
                    return "Satoshi";
                }
                else
                {
                    return "さとし";
                }
            }

            //キャラクター固有の名前等を返す

            if (Main.English)
            {
                // In each language block the type 44 test comes first, so a character of that type
                // keeps its type name even when its index also has a fixed name. The remaining
                // tests key on the slot index itself, not on type.
                if (Main.chcc[no].type == 44)
                {
                    return "Chisato";
                }
                if (no == 64)
                {
                    return "Yuzuru";
                }
                if (no == 7)
                {
                    return "Sora";
                }
                if (no == 14)
                {
                    return "Asato";
                }
                if (no == 22)
                {
                    return "Kyota";
                }
                if (no == 30)
                {
                    return "Keiya";
                }
                if (no == 45)
                {
                    return "Rin";
                }
                if (no == 34)
                {
                    return "Hayato";
                }
                if (no == 36)
                {
                    return "Daiki";
                }
                if (no == 40)
                {
                    return "Yoshiki";
                }
                if (no == 44)
                {
                    return "Akira";
                }
                if (no == 38)
                {
                    return "Yutaro";
                }
            }
            else
            {
                if (Main.chcc[no].type == 44)
                {
                    return "ちさと";
                }
                if (no == 64)
                {
                    return "ゆずる";
                }
                if (no == 7)
                {
                    return "そら";
                }
                if (no == 14)
                {
                    return "あさと";
                }
                if (no == 22)
                {
                    return "きょうた";
                }
                if (no == 30)
                {
                    return "けいや";
                }
                if (no == 45)
                {
                    return "りん";
                }
                if (no == 34)
                {
                    return "はやと";
                }
                if (no == 36)
                {
                    return "だいき";
                }
                if (no == 40)
                {
                    return "よしき";
                }
                if (no == 44)
                {
                    return "あきら";
                }
                if (no == 38)
                {
                    return "ゆうたろう";
                }
            }

            // Types 45/52 and 47/53 each share one name, and that name is the same in both
            // languages, so these checks sit outside the language branch.
            if (Main.chcc[no].type == 45)
            {
                return "Sakura";

            }
            if (Main.chcc[no].type == 52)
            {
                return "Sakura";

            }
            if (Main.chcc[no].type == 47)
            {
                return "Naoko";

            }
            if (Main.chcc[no].type == 53)
            {
                return "Naoko";

            }
            if (Main.English)
            {
                // Each label here is shared by a pair of type codes: 48/55, 46/57 and 49/56.
                if (Main.chcc[no].type == 48)
                {
                    return "Bad boy";
                }
                if (Main.chcc[no].type == 55)
                {
                    return "Bad boy";
                }
                if (Main.chcc[no].type == 46)
                {
                    return "Bad girl";
                }
                if (Main.chcc[no].type == 57)
                {
                    return "Bad girl";
                }
                if (Main.chcc[no].type == 49)
                {
                    return "Reimu";
                }
                if (Main.chcc[no].type == 56)
                {
                    return "Reimu";
                }
            }
            else
            {
                if (Main.chcc[no].type == 46)
                {
                    return "女不良";
                }
                if (Main.chcc[no].type == 57)
                {
                    return "女不良";
                }
                if (Main.chcc[no].type == 48)
                {
                    return "不良";
                }
                if (Main.chcc[no].type == 55)
                {
                    return "不良";
                }
                if (Main.chcc[no].type == 49)
                {
                    return "霊夢";
                }
                if (Main.chcc[no].type == 56)
                {
                    return "霊夢";
                }
            }

            if (Main.English)
            {
                // As a fallback, lname is used as an index into the name table for the current
                // language, so both tables need an entry at every lname value in use.
                return Main.lnamesE[Main.chcc[no].lname];
            }
            else
            {
                return Main.lnames[Main.chcc[no].lname];
            }
        }

        /// <summary>
        /// キャラクターの評判値を取得
        /// </summary>
        private float getReputation(int no2)
        {
            //範囲外だったら、0を返す
            if (no < 0 || no >= Main.chcc[no2].reputation.Length)
            {
                // The guard checks this instance's own index no against no2's array, because that
                // is the slot read below. An index out of range returns a neutral 0.
                return 0f;
            }
            else
            {
                // The result is how no2 rates this character, not the reverse. For example, with
                // this.no = 5 and no2 = 9 it reads Main.chcc[9].reputation[5].
                return Main.chcc[no2].reputation[no];
            }
        }

        /// <summary>
        /// キャラクターの評判値を設定
        /// </summary>
        private void setReputation(int no, int no1, float v)
        {
            //同じキャラクターだったら、何もしない
            if (no == no1)
            {
                // The rater comes first and the rated character second: the value changed is
                // Main.chcc[no].reputation[no1], which is how no regards no1.
                return;
            }

            //キャラクターがいなかったら、何もしない
            if (no < 0 || no >= reputation.Length)
            {
                // Both indices are checked against the length of this instance's own reputation
                // array. The check covers Main.chcc[no] only when that character's array is at
                // least as long.
                return;
            }

            //キャラクターがいなかったら、何もしない
            if (no1 < 0 || no1 >= reputation.Length)
            {
                return;
            }

            //キャラクターが生徒じゃなかったら、何もしない
            if (Main.chcc[no].type >= 50)
            {
                // A type code of 50 or above on either side blocks the change.
                return;
            }

            //キャラクターが生徒じゃなかったら、何もしない
            if (Main.chcc[no1].type >= 50)
            {
                return;
            }

            //同じキャラクターだったら、何もしない
            if (no == no1)
            {
                return;
            }

            //死亡していたら、何もしない
            if (Main.chcc[no].isDead)
            {
                // If the rater or the target is dead, the stored value stays unchanged and no
                // popup is shown.
                return;
            }

            //死亡していたら、何もしない
            if (Main.chcc[no1].isDead)
            {
                return;
            }

            //評判がプラスだったら、キャラに＋の評判の表示
            if (v > 0)
            {
                // The popup appears over the rated character no1 and uses zero-decimal formatting,
                // so v = 12 shows "+12eval" in white. When v = 0 no popup appears, but the add
                // below still runs.
                Main.chcc[no1].pointText("+" + string.Format("{0:f0}", v) + "eval", Color.white);
            }

            //評判がマイナスだったら、キャラにーの評判の表示
            if (v < 0)
            {
                // A negative value already carries its minus sign from the format, so -20 shows
                // "-20eval" in red.
                Main.chcc[no1].pointText(string.Format("{0:f0}", v) + "eval", Color.red);

            }

            //評判を加算
            Main.chcc[no].reputation[no1] += v;

            //評判が上限を超えたら、修正
            if (Main.chcc[no].reputation[no1] > 700)
            {
                // The clamp runs after the add. For example, 695 + 10 gives 705, which is cut to
                // 700. The lower bound of -100 is applied the same way just below.
                Main.chcc[no].reputation[no1] = 700;

            }
            if (Main.chcc[no].reputation[no1] < -100)
            {
                Main.chcc[no].reputation[no1] = -100;
            }
        }

        /// <summary>
        /// キャラクターの評判値を設定（評判の表示を伴わないタイプ）
        /// </summary>
        private void setReputation2(int no, int no1, float v)
        {
            //同じキャラクターだったら、何もしない
            if (no == no1)
            {
                // Same guards, add and clamp as setReputation, but without the floating popup.
                return;
            }

            //キャラクターがいなかったら、何もしない
            if (no < 0 || no >= reputation.Length)
            {
                return;
            }

            //キャラクターがいなかったら、何もしない
            if (no1 < 0 || no1 >= reputation.Length)
            {
                return;
            }

            //キャラクターが生徒じゃなかったら、何もしない
            if (Main.chcc[no].type >= 50)
            {
                return;
            }

            //キャラクターが生徒じゃなかったら、何もしない
            if (Main.chcc[no1].type >= 50)
            {
                return;
            }

            //同じキャラクターだったら、何もしない
            if (no == no1)
            {
                return;
            }

            //死亡していたら、何もしない
            if (Main.chcc[no].isDead)
            {
                return;
            }

            //死亡していたら、何もしない
            if (Main.chcc[no1].isDead)
            {
                return;
            }

            //評判を加算
            Main.chcc[no].reputation[no1] += v;

            //評判が上限を超えたら、修正
            if (Main.chcc[no].reputation[no1] > 700)
            {
                // Same clamp to the range -100 to 700 as the version with the popup.
                Main.chcc[no].reputation[no1] = 700;

            }
            if (Main.chcc[no].reputation[no1] < -100)
            {
                Main.chcc[no].reputation[no1] = -100;
            }
        }

        /// <summary>
        /// キャラクターのクラス番号を取得
        /// </summary>
        private int getMyClassNo(int no)
        {
            if (no == Main.TeacherStartNo)
            {
                // The six homeroom teacher slots start at TeacherStartNo and map in order to
                // classes 1 through 6. They are tested before the student blocks so they get their
                // own class.
                return 1;
            }
            if (no == Main.TeacherStartNo + 1)
            {
                return 2;
            }
            if (no == Main.TeacherStartNo + 2)
            {
                return 3;
            }
            if (no == Main.TeacherStartNo + 3)
            {
                return 4;
            }
            if (no == Main.TeacherStartNo + 4)
            {
                return 5;
            }
            if (no == Main.TeacherStartNo + 5)
            {
                return 6;
            }
            if (no < Main.classStudentMax)
            {
                // Students are grouped in consecutive blocks of classStudentMax indices. With
                // classStudentMax = 30, index 65 is not below 60 but is below 90, so it gives
                // class 3. A negative index lands in class 1, and any index from five blocks on
                // lands in class 6.
                return 1;
            }
            else if (no < Main.classStudentMax * 2)
            {
                return 2;
            }
            else if (no < Main.classStudentMax * 3)
            {
                return 3;
            }
            else if (no < Main.classStudentMax * 4)
            {
                return 4;
            }
            else if (no < Main.classStudentMax * 5)
            {
                return 5;
            }
            else
            {
                return 6;
            }
        }

        /// <summary>
        /// キャラクターにこちらを見させる
        /// </summary>
        private void LookAtMe(int no)
        {
            //キャラクターがいなかったら、何もしない
            if (no < 0)
            {
                // This turns the other character toward this one, not this one toward it. Only
                // negative indices are rejected, so the slot must exist and hold a character.
                return;
            }

            //キャラクターがAnimatorを持っていて、座っていたら、何もしない
            if (Main.chcc[no].anim && Main.chcc[no].anim.GetBool("SitDown"))
            {
                // A character whose Animator has SitDown set never turns here, whatever its type.
                return;
            }

            //見る
            Quaternion newRotation = Quaternion.LookRotation(transform.position - Main.ch[no].transform.position);
            // Only the yaw of the look rotation is kept, so a height difference never tilts the
            // character.
            Main.ch[no].transform.rotation = Quaternion.Euler(0, newRotation.eulerAngles.y, 0);

        }

        /// <summary>
        /// 引数地点を見る。
        /// </summary>
        private void LookAtNow(Transform target)
        {
            //同じ座標だったら、何もしない
            if (target.position == transform.position)
            {
                // Identical positions would pass a zero vector to LookRotation, which has no
                // direction, so the turn is skipped.
                return;
            }

            //生徒だったら、Animatorがあり座っている場合は何もしない
            if (type < 50 && anim && anim.GetBool("SitDown"))
            {
                // Seated students (type below 50) do not turn. Characters of type 50 or more turn
                // even while seated.
                return;
            }

            //引数地点を見る
            Quaternion newRotation = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Euler(0, newRotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// 引数地点を見る
        /// </summary>
        public void LookAtNow(Vector3 target)
        {
            //同じ座標だったら、何もしない
            if (target == transform.position)
            {
                // Same guards and yaw-only turn as the Transform overload, but it takes a world
                // point directly.
                return;
            }

            //生徒だったら、Animatorがあり座っている場合は何もしない
            if (type < 50 && anim && anim.GetBool("SitDown"))
            {
                return;
            }

            //引数地点を見る
            Quaternion newRotation = Quaternion.LookRotation(target - transform.position);
            transform.rotation = Quaternion.Euler(0, newRotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// キャラクターを見る
        /// </summary>
        public void LookAtNow(int no)
        {
            //キャラクターがいなかったら、何もしない
            if (no < 0)
            {
                return;
            }

            //キャラクターがいなかったら、何もしない
            if (Main.ch[no] == null)
            {
                // These checks run in order so that Main.ch[no] is never read with a negative
                // index or from an empty slot.
                return;
            }

            //同じ座標だったら、何もしない
            if (Main.ch[no].transform.position == transform.position)
            {
                return;
            }

            //同じキャラクターだったら、何もしない
            if (no == this.no)
            {
                return;
            }

            //生徒だったら、Animatorがあり座っている場合は何もしない
            if (type < 50 && anim && anim.GetBool("SitDown"))
            {
                return;
            }

            //キャラを見る
            Quaternion newRotation = Quaternion.LookRotation(Main.ch[no].transform.position - transform.position);
            // hug and kiss call this on both partners after clearing SitDown, so the seated guard
            // above does not stop them from turning.
            transform.rotation = Quaternion.Euler(0, newRotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// 引数地点を見る
        /// </summary>
        private void LookAtNow(GameObject target)
        {
            //何も無いときは何もしない
            if (!target)
            {
                // A null or destroyed GameObject is rejected through Unity's bool conversion.
                return;
            }

            //同じ座標だったら、何もしない
            if (target.transform.position == transform.position)
            {
                return;
            }

            //生徒だったら、Animatorがあり座っている場合は何もしない
            if (type < 50 && anim && anim.GetBool("SitDown"))
            {
                return;
            }

            //引数地点を見る
            Quaternion newRotation = Quaternion.LookRotation(target.transform.position - transform.position);
            transform.rotation = Quaternion.Euler(0, newRotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// 引数地点を見る
        /// </summary>
        private void LookAtNow2(Vector3 target)
        {
            //同じ座標だったら、何もしない
            if (target == transform.position)
            {
                // Unlike the LookAtNow overloads, this has no seated check, so the character turns
                // even while sitting.
                return;
            }

            //引数地点を見る
            Quaternion newRotation = Quaternion.LookRotation(target - transform.position);
            transform.rotation = Quaternion.Euler(0, newRotation.eulerAngles.y, 0);
        }

        /// <summary>
        /// 指定したキャラクターを追跡（見る）
        /// </summary>
        public void LookAtTarget(int no)
        {
            // Switches the tracked character and resets lookWeight and lookCount to zero, so the
            // new target starts from scratch instead of carrying over the previous values.
            lookTarget = no;
            lookWeight = 0;
            lookCount = 0;
        }

        /// <summary>
        /// 指定したキャラクターを追跡（見る、抱きしめたり、キスする時）
        /// </summary>
        public void LookAtTarget2(int no)
        {
            // Uses the separate lookTarget2 slot and sets lookTarget to -1, so the ordinary target
            // is dropped. lookCount is not reset here.
            lookTarget2 = no;
            lookWeight = 0;
            lookTarget = -1;
        }

        /// <summary>
        /// 抱き合う（引数はキャラクターNo）
        /// </summary>
        public IEnumerator hug(int no1)
        {
            //Animatorが無かったら、何もしない
            if (anim == null)
            {
                // If this character has no Animator, the coroutine ends before changing any state.
                yield break;
            }

            //キャラクターコントローラーを無効にする（※すり抜けるようになる）
            cc.enabled = false;

            //キャラクターに関するTalkingEachOtherメソッド（2人ないし複数人数で会話すること）の停止処理
            stopTalkingEachOther();

            //抱き合うアニメーション中にキャラを移動できないようにする
            freeze = true;
            // Both partners are frozen. This character is released after the first wait, but the
            // partner only at the very end.
            Main.chcc[no1].freeze = true;

            //吹き出しを消す
            showTalkText(string.Empty);
            Main.chcc[no1].showTalkText(string.Empty);

            //しゃがみ状態を解除する
            isCrouch = false;
            // Crouch and both SitDown flags are cleared before the two face each other, so the
            // seated guard in LookAtNow cannot block the turn.
            Main.chcc[no1].isCrouch = false;

            //Animatorが存在していたら、SitDownアニメーションを解除する
            if (anim)
            {
                anim.SetBool("SitDown", false);
            }

            //キャラクターにAnimatorが存在していたら、SitDownアニメーションを解除する
            if (Main.chcc[no1].anim)
            {
                Main.chcc[no1].anim.SetBool("SitDown", false);
            }

            //自キャラクターは相手のキャラクターを見る
            LookAtNow(no1);

            //相手のキャラクターは自キャラクターを見る
            Main.chcc[no1].LookAtNow(no);

            //キャラクターの位置調整
            Main.ch[no1].transform.position = transform.position - Main.ch[no1].transform.forward * 0.3f + Main.ch[no1].transform.right * 0.23f;

            //Animator経由で、Hugアニメーションを適用
            anim.CrossFade("Hug", 0);
            // Once the partner faces this character, subtracting 0.3 along the partner's forward
            // puts the partner 0.3 away on its own side, shifted 0.23 to its right. Both then
            // start Hug with no blend time.
            Main.chcc[no1].anim.CrossFade("Hug", 0);

            //2秒待つ
            yield return new WaitForSeconds(2.0f / Main.speed4);

            //吹き出しを消す
            showTalkText(string.Empty);
            // Both waits here are divided by Main.speed4, so speed4 = 2 cuts the 2 s and 10 s
            // pauses to 1 s and 5 s.
            Main.chcc[no1].showTalkText(string.Empty);

            //ランダムで感情、評判値を変動させ、＋表示を出す
            int em = Random.Range(10, 30) / 2;
            // Integer Random.Range excludes its upper bound, so a roll of 10 to 29, halved by
            // integer division, gives em of 5 to 14. em / 2 then adds 2 to 7 reputation. For
            // example, a roll of 23 gives em 11 and reputation +5.
            emotion += em;
            setReputation(no, no1, em / 2);
            pointText("+" + em + "emotion", new Color(1.0f, 0.5f, 0.5f));

            //ランダムで感情、評判値を変動させ、＋表示を出す
            em = Random.Range(10, 30) / 2;
            Main.chcc[no1].emotion += em;
            // The partner rolls separately and raises its own regard for this character, so the
            // two reputations grow independently.
            setReputation(no1, no, em / 2);
            Main.chcc[no1].pointText("+" + em + "emotion", new Color(1.0f, 0.5f, 0.5f));

            //キャラクターコントローラーを有効にし、移動フリーズを解除
            cc.enabled = true;
            // This character's controller and movement come back before the long hold, while the
            // partner stays frozen in the pose.
            freeze = false;

            //10秒待つ
            yield return new WaitForSeconds(10.0f / Main.speed4);

            //待機アニメーションに戻す
            anim.CrossFade("idle", 0);
            Main.chcc[no1].anim.CrossFade("idle", 0);

            //吹き出しを消し、相手のキャラクターを移動可能にする
            showTalkText(string.Empty);
            Main.chcc[no1].showTalkText(string.Empty);
            // The partner is unfrozen only here, roughly 12 s after the hug began (scaled by
            // speed4).
            Main.chcc[no1].freeze = false;
        }

        /// <summary>
        /// キスする（引数はキャラクターNo）
        /// </summary>
        public IEnumerator kiss(int no1)
        {
            //Animatorが無かったら、何もしない
            if (anim == null)
            {
                // Unlike hug, the CharacterController stays enabled, and both partners stay frozen
                // until the last step.
                yield break;
            }

            //キャラクターに関するTalkingEachOtherメソッド（2人ないし複数人数で会話すること）の停止処理
            stopTalkingEachOther();

            //アニメーション中にキャラを移動できないようにする
            freeze = true;
            Main.chcc[no1].freeze = true;

            //吹き出しを消す
            showTalkText(string.Empty);
            Main.chcc[no1].showTalkText(string.Empty);

            //しゃがみ状態を解除する
            isCrouch = false;
            Main.chcc[no1].isCrouch = false;

            //Animatorが存在していたら、SitDownアニメーションを解除する
            if (anim)
            {
                anim.SetBool("SitDown", false);
            }

            //キャラクターにAnimatorが存在していたら、SitDownアニメーションを解除する
            if (Main.chcc[no1].anim)
            {
                Main.chcc[no1].anim.SetBool("SitDown", false);
            }

            //自キャラクターは相手のキャラクターを見る
            LookAtNow(no1);

            //相手のキャラクターは自キャラクターを見る
            Main.chcc[no1].LookAtNow(no);


            //目撃者の処理
            for (int i = 0; i < Main.ch.Count; i++)
            {
                //対象外のキャラクターはスキップする
                if (i == no || i == no1)
                {
                    // The witness scan covers every slot. The pair themselves, empty slots, types
                    // 50 and above, and anyone flagged isDead, isExit, isRocked, isSleep, sleep or
                    // isIced never react.
                    continue;
                }

                if (Main.chcc[i] == null)
                {
                    continue;
                }

                if (Main.chcc[i].type >= 50)
                {
                    continue;
                }

                if (Main.chcc[i].isDead || Main.chcc[i].isExit)
                {
                    continue;
                }

                if (Main.chcc[i].isRocked || Main.chcc[i].isSleep || Main.chcc[i].sleep || Main.chcc[i].isIced)
                {
                    continue;
                }
                //15m以内でキスしているところが見えたら、目撃したことにする
                if (Main.chcc[i].lookable(no, 15))
                {
                    //教師などが目撃した場合
                    if (isTeacher(Main.chcc[i].type) && Main.chcc[i].type != 45 || Main.chcc[i].clubNo == 100 || Main.chcc[i].clubNo == 110)
                    {
                        //目撃者状態のステータスを付与する
                        Main.chcc[i].state = 4;

                        // A witness reacts only when its own lookable test sees this character
                        // within 15 units. Because && binds tighter than ||, the alarm branch
                        // takes teachers other than type 45, plus anyone in club 100 or 110
                        // whatever their type. These witnesses enter state 4 and record capture
                        // reason 1.
                        if (Main.English)
                        {
                            Main.chcc[i].showTalkText("What are you up to?");
                        }
                        else
                        {
                            Main.chcc[i].showTalkText("なにやってるの！？");
                        }
                        // murderNo, goal and goalNo are all set to this character before newGoal
                        // is called.
                        Main.chcc[i].murderNo = no;
                        Main.chcc[i].goal = Main.ch[no];
                        Main.chcc[i].goalNo = no;
                        Main.chcc[i].newGoal();
                        Main.chcc[i].captureReason = 1;
                    }
                    else
                    {
                        // Every other witness first turns to face this character.
                        Main.chcc[i].LookAtNow(no);
                        //恋人が目撃したら、評価／評判値が下がる
                        if (Main.chcc[i].lover == no)
                        {
                            // Being seen by one's lover counts toward mission 23 and applies a
                            // penalty of 40 to 99 through sendEval0, aimed at this character.
                            main.SetMissionComplete(23);

                            Main.chcc[i].sendEval0(no, -Random.Range(40, 100));
                            if (Main.English)
                            {
                                Main.chcc[i].showTalkText("drop dead!");
                            }
                            else
                            {
                                Main.chcc[i].showTalkText("ふざけんな");

                            }
                            // The breakup test reads the witness's reputation toward this
                            // character after the penalty call. At zero or below, the lover link
                            // is cleared and the message goes out through character slot 2.
                            if (Main.chcc[i].reputation[no] <= 0)
                            {
                                Main.chcc[i].lover = -1;
                                if (Main.English)
                                {
                                    Main.chcc[2].showMessage(getName(i) + " does't love you any more");
                                }
                                else
                                {
                                    Main.chcc[2].showMessage(getName(i) + "はあなたと別れました");

                                }
                            }
                        }
                        else
                        {
                            // Bystanders say a line. The character the player is currently
                            // carrying (isDakko equals its index) stops there and is not sent
                            // anywhere.
                            if (Main.chcc[i].clubNo != 110 && Main.chcc[i].clubNo != 100)
                            {
                                //それ以外のキャラクターはわおを発する
                                if (Main.English)
                                {
                                    Main.chcc[i].showTalkText("wow");
                                }
                                else
                                {
                                    Main.chcc[i].showTalkText("わお");
                                }

                                if (Main.chcc[playerNo].isDakko == i)
                                {
                                    continue;
                                }

                                //目撃した場所へ向かわせる
                                Main.chcc[i].state = 21;
                                // State 21 sends the witness to where the kiss happened. The spot
                                // is stored as a fixed goalPos, with no goal object and goalNo -1,
                                // and reportNo records who was seen.
                                Main.chcc[i].goal = null;
                                Main.chcc[i].reportNo = no;
                                Main.chcc[i].goalPos = transform.position;
                                Main.chcc[i].goalNo = -1;
                                Main.chcc[i].newGoal();

                            }
                        }
                    }
                }

            }


            // Facing is applied again after the witness loop, before positions are aligned using
            // each partner's forward vector.
            LookAtNow(no1);
            Main.chcc[no1].LookAtNow(no);

            //身長差と性別の組み合わせごとに
            //キャラクターの位置を合わせる
            float diff = Main.chcc[no1].height - height;

            // diff is the partner's height minus this character's height. When the partner is
            // shorter, the partner moves and is lifted by twice the gap: heights 1.70 and 1.60
            // give diff -0.10 and a 0.20 rise. Otherwise this character moves and is lifted by 2 *
            // diff.
            if (diff < 0)
            {
                if (Main.chcc[no1].sex == 1 && sex == 0)
                {
                    // The spacing depends on the pair's sex values: 0.46 when both are 1, 0.36
                    // when both are 0, and 0.4 when they differ. Any other sex value matches no
                    // branch and leaves positions unchanged.
                    Main.ch[no1].transform.position = transform.position - Main.ch[no1].transform.forward * 0.4f - diff * Vector3.up * 2;
                }
                if (Main.chcc[no1].sex == 1 && sex == 1)
                {
                    Main.ch[no1].transform.position = transform.position - Main.ch[no1].transform.forward * 0.46f - diff * Vector3.up * 2;
                }
                if (Main.chcc[no1].sex == 0 && sex == 0)
                {
                    Main.ch[no1].transform.position = transform.position - Main.ch[no1].transform.forward * 0.36f - diff * Vector3.up * 2;
                }
                if (Main.chcc[no1].sex == 0 && sex == 1)
                {
                    Main.ch[no1].transform.position = transform.position - Main.ch[no1].transform.forward * 0.4f - diff * Vector3.up * 2;
                }
            }
            else
            {
                if (sex == 1 && Main.chcc[no1].sex == 0)
                {
                    // Same spacing table, mirrored: here this character is placed relative to the
                    // partner, along its own forward.
                    transform.position = Main.ch[no1].transform.position - transform.forward * 0.4f + diff * Vector3.up * 2;
                }
                if (sex == 1 && Main.chcc[no1].sex == 1)
                {
                    transform.position = Main.ch[no1].transform.position - transform.forward * 0.46f + diff * Vector3.up * 2;
                }
                if (sex == 0 && Main.chcc[no1].sex == 0)
                {
                    transform.position = Main.ch[no1].transform.position - transform.forward * 0.36f + diff * Vector3.up * 2;
                }
                if (sex == 0 && Main.chcc[no1].sex == 1)
                {
                    transform.position = Main.ch[no1].transform.position - transform.forward * 0.4f + diff * Vector3.up * 2;
                }
            }

            //Animator経由で、Kissアニメーションを適用
            anim.CrossFade("Kiss", 0);
            // Mission 19 is granted as soon as the kiss animation starts, before any wait.
            Main.chcc[no1].anim.CrossFade("Kiss", 0);

            //ミッションを達成したことにする
            main.SetMissionComplete(19);

            //3.5秒待つ
            yield return new WaitForSeconds(3.5f / Main.speed4);

            //吹き出しを消す
            showTalkText(string.Empty);
            Main.chcc[no1].showTalkText(string.Empty);

            //ランダムで感情、評判値を変動させ、＋表示を出す
            int em = Random.Range(10, 30);
            // Here em is not halved, so it gives 10 to 29 emotion and 5 to 14 reputation through
            // integer division. For example, a roll of 17 gives +17 emotion and +8 reputation.
            emotion += em;
            setReputation(no, no1, em / 2);

            pointText("+" + em + "emotion", new Color(1.0f, 0.5f, 0.5f));

            //ランダムで感情、評判値を変動させ、＋表示を出す
            em = Random.Range(10, 30);
            Main.chcc[no1].emotion += em;
            setReputation(no1, no, em / 2);
            Main.chcc[no1].pointText("+" + em + "emotion", new Color(1.0f, 0.5f, 0.5f));

            //1.5秒待つ
            yield return new WaitForSeconds(1.5f / Main.speed4);

            //待機アニメーションに戻す
            anim.CrossFade("idle", 0);
            Main.chcc[no1].anim.CrossFade("idle", 0);

            //吹き出しを消し、各キャラクターを移動可能にする
            showTalkText(string.Empty);
            Main.chcc[no1].showTalkText(string.Empty);
            // Both partners are released together, only after the full 5 s (scaled by speed4).
            freeze = false;
            Main.chcc[no1].freeze = false;
        }

        /// <summary>
        /// キャラクターの座席を取得
        /// </summary>
        private GameObject getMyDesk(int no)
        {
            //購買の椅子
            if (Main.chcc[no].type == 2)
            {
                // Staff types map to fixed scene objects. GameObject.Find takes an absolute
                // hierarchy path and returns null when the object is missing or inactive.
                return GameObject.Find("/School/shopChair");
            }

            //校長先生
            if (Main.chcc[no].type == 3)
            {
                return principalDesk;
            }

            //看護師
            if (Main.chcc[no].type == 4)
            {
                return nurse;
            }

            //職員室の椅子
            if (Main.chcc[no].type == 5)
            {
                return GameObject.Find("/School/TeacherRoom/Chair (7)");
            }

            //クラス担任
            if (Main.chcc[no].type == 1)
            {
                // A type 1 character outside the six homeroom slots matches nothing here and falls
                // through to the student chair list.
                if (no == Main.TeacherStartNo)
                {
                    return GameObject.Find("/School/ClassRoom/Teacher");
                }
                if (no == Main.TeacherStartNo + 1)
                {
                    return GameObject.Find("/School/ClassRoom (1)/Teacher");
                }
                if (no == Main.TeacherStartNo + 2)
                {
                    return GameObject.Find("/School/ClassRoom (2)/Teacher");
                }
                if (no == Main.TeacherStartNo + 3)
                {
                    return GameObject.Find("/School/ClassRoom (3)/Teacher");
                }
                if (no == Main.TeacherStartNo + 4)
                {
                    return GameObject.Find("/School/ClassRoom (4)/Teacher");
                }
                if (no == Main.TeacherStartNo + 5)
                {
                    return GameObject.Find("/School/ClassRoom (5)/Teacher");
                }
            }
            // Everyone else uses their slot index directly in studentChair. An index out of range
            // gives null, so callers must handle a missing desk.
            if (no < 0 || no >= Main.studentChair.Count)
            {
                return null;
            }

            //生徒の椅子
            return Main.studentChair[no];
        }

        /// <summary>
        /// 近くにいるキャラクターを見る
        /// </summary>
        private void LookNearestCharacter()
        {
            //イベントシーンが再生中だったら、誰かを見ないことにする
            if (main && main.inPrecra)
            {
                // During inPrecra the look target is cleared and emotion does not change this
                // frame.
                lookTarget = -1;
                return;
            }

            //近くにいるキャラクター
            float dis;
            int no = lookableNearestNo;
            // From here on, no is a local holding the nearest character's index and hides the
            // instance field no, so every no below means the other character. -1 means GetNearest
            // found nobody.
            lookableNearestNo = no = GetNearest();

            //近くにいるキャラクターがいたら、感情をプラス
            if (no != -1)
            {
                dis = Vector3.Distance(transform.position, Main.ch[no].transform.position);
                if (dis < 10f)
                {
                    // Emotion changes by Time.deltaTime * 0.01, which is 0.01 per second. It rises
                    // while the nearest character is within 10 units and falls only when nobody
                    // was found, so a nearest character 10 or more units away leaves it unchanged.
                    emotion += Time.deltaTime * 0.01f;
                }

                //条件を満たすキャラクターが近くにいたら、「わお」と言ってそのキャラクターへ向かう
                if (type == 0 //主人公が
                    && sex == 1 //男性
                    && dis < 10 //距離10ｍ以内の傍に
                    && no == 2 //キャラ番号2がいたら
                    && !isCommunicate //会話済みでない
                    && state != 1
                    && state != 2
                    && state != 20
                    && Main.chcc[no].cosNo == 4 //服の番号が4
                    && Main.chcc[no].sex == 0 //女性
                    && Main.chcc[no].model <= 1 //外見の番号が1以下
                    )
                {
                    // All listed conditions must hold. Setting state 20 makes the state != 20 test
                    // fail on later frames, so the chase is not restarted every frame.
                    if (Main.English)
                    {
                        showTalkText("wow");
                    }
                    else
                    {
                        showTalkText("わお");
                    }
                    state = 20;
                    goal = null;
                    goalNo = no;
                    newGoal();
                }

                // The look target changes only when a different character comes within 8 units, so
                // lookWeight and lookCount are not reset every frame. The greeting also needs an
                // empty speech bubble and state 12.
                if (dis < 8f && lookTarget != no)
                {
                    //近くにいるキャラクターに対し、おはーと言う
                    if (fukidasi && fukidasi.text == string.Empty && state == 12)
                    {

                        if (Main.English)
                        {
                            showTalkText("Good morning");
                        }
                        else
                        {
                            showTalkText("おはー");
                        }

                    }
                    lookTarget = no;
                    lookWeight = 0;
                    lookCount = 0;
                }
            }
            else
            {
                //近くにいるキャラクターがいなかったら、感情をマイナス
                emotion -= Time.deltaTime * 0.01f;
            }
        }

        /// <summary>
        /// キャラクターが近い場合、遠ざける
        /// </summary>
        public void personalSpace()
        {
            //キャラクター一覧が無かったら、何もしない
            if (Main.ch == null)
            {
                // Moves this character's transform straight onto the NavMesh, without pathing, to
                // push it out of other characters' space.
                return;
            }

            //保つ距離（状態4の時は広げる）
            float mx = 1.1f;
            if (state == 4)
            {
                // The keep-away radius mx is 1.1, widened to 1.2 in state 4.
                mx = 1.2f;
            }

            //近すぎるキャラクターから離れる方向を合計する
            Vector3 f = Vector3.zero;
            int count = 0;

            for (int i = 0; i < Main.ch.Count; i++)
            {
                if (i == no || Main.ch[i] == null)
                {
                    continue;
                }

                //保つ距離より近ければ、足りない分だけ離れる方向を加える
                float dis = Vector3.Distance(transform.position, Main.ch[i].transform.position);
                if (dis == 0)
                {
                    count++;
                    // An exact overlap gives no direction to push along, so the character backs
                    // off along its own forward by the full radius mx.
                    f += -transform.forward * (mx - dis);
                }
                else if (dis <= mx)
                {
                    count++;
                    // Each neighbour within mx adds a horizontal push of length mx - dis, pointing
                    // directly away from it. With mx 1.1 and a neighbour at 0.8, the push is 0.3.
                    Vector3 tempV = (transform.position - Main.ch[i].transform.position).normalized * (mx - dis);
                    tempV.y = 0;
                    f += tempV;
                }

            }

            if (count == 0)
            {
                return;
            }

            //遠ざける
            f /= count;
            // The sum is averaged over the neighbours counted, so two equally close neighbours on
            // opposite sides cancel out and the character barely moves.
            NavMeshHit hit;
            if (agent)
            {
                if (!agent.enabled)
                {
                    agent.enabled = true;
                    agent.updatePosition = true;
                    agent.updateRotation = true;
                }
                // The sampling radius grows from 0 in steps of 0.2 up to about 2, and the first
                // NavMesh point found becomes the new position. If none is found, the character
                // stays put. The agent is left disabled on every exit from this block, even if it
                // was enabled on entry.
                for (float l = 0; l <= 2; l += 0.2f)
                {
                    // Area mask -1 accepts every NavMesh area.
                    if (NavMesh.SamplePosition(transform.position + f, out hit, l, -1))
                    {
                        transform.position = hit.position;
                        agent.enabled = false;
                        return;
                    }
                }
                agent.enabled = false;
            }

        }

        /// <summary>
        /// キャラクターが近い場合、遠ざける（短い距離）
        /// </summary>
        private void personalSpaceMini()
        {
            //キャラクター一覧が無かったら、何もしない
            if (Main.ch == null)
            {
                return;
            }

            //保つ距離（状態4の時は広げる）
            float mx = 0.5f;
            // Same algorithm as personalSpace with a 0.5 radius, but state 4 still uses 1.2, so
            // the two differ only outside that state.
            if (state == 4)
            {
                mx = 1.2f;
            }


            //近すぎるキャラクターから離れる方向を合計する
            Vector3 f = Vector3.zero;
            int count = 0;

            for (int i = 0; i < Main.ch.Count; i++)
            {
                if (i == no || Main.ch[i] == null)
                {
                    continue;
                }

                //保つ距離より近ければ、足りない分だけ離れる方向を加える
                float dis = Vector3.Distance(transform.position, Main.ch[i].transform.position);
                if (dis == 0)
                {
                    count++;
                    f += -transform.forward * (mx - dis);
                }
                else if (dis <= mx)
                {
                    count++;
                    Vector3 tempV = (transform.position - Main.ch[i].transform.position).normalized * (mx - dis);
                    tempV.y = 0;
                    f += tempV;
                }
            }

            if (count == 0)
            {
                return;
            }

            //遠ざける
            f /= count;
            NavMeshHit hit;
            if (agent)
            {
                if (!agent.enabled)
                {
                    agent.enabled = true;
                    agent.updatePosition = true;
                    agent.updateRotation = true;
                }
                for (float l = 0; l <= 2; l += 0.2f)
                {
                    if (NavMesh.SamplePosition(transform.position + f, out hit, l, -1))
                    {
                        transform.position = hit.position;
                        agent.enabled = false;
                        return;
                    }
                }
                agent.enabled = false;
            }
        }

        /// <summary>
        /// 指定地点の周りから逃げる先の地点を取得
        /// </summary>
        private Vector3 getEscapePos(Vector3 pos0, float dis)
        {
            //候補の地点
            Vector3 pos = pos0;

            //NavMeshを有効化
            if (agent && !agent.enabled)
            {
                agent.enabled = true;
                agent.updatePosition = true;
                agent.updateRotation = true;
            }
            NavMeshHit hit;

            //ランダムな地点を最大20回試す
            for (int i = 0; i < 20; i++)
            {
                //出発地点
                pos = pos0;

                //ランダムにずらす
                pos += Vector3.forward * Random.Range(-dis, dis);
                pos += Vector3.right * Random.Range(-dis, dis);
                pos += Vector3.up * Random.Range(-0.3f, 0.3f);

                // Offsets are drawn per world axis, so a candidate lies in a square of half-width
                // dis around pos0, with slight vertical jitter. Candidates nearer than dis / 2 are
                // retried; for example, with dis 4 anything within 2 units of pos0 is rejected.
                if (Vector3.Distance(pos0, pos) < dis * 0.5f)
                {
                    continue;
                }

                //NavMesh上の地点が見つかったら、その地点を返す
                if (NavMesh.SamplePosition(pos, out hit, 3f, 1))
                {
                    // Searches within 3 units using area mask 1, which admits only area index 0.
                    pos = hit.position;
                    agent.enabled = false;
                    return pos;
                }
            }
            // After 20 failed tries the starting point itself is returned, so a result equal to
            // pos0 means no spot was found.
            agent.enabled = false;
            return pos0;
        }

        /// <summary>
        /// 現在地の周りから逃げる先の地点を取得
        /// </summary>
        private Vector3 getEscapePos(float dis)
        {

            //候補の地点
            Vector3 pos = Vector3.zero;

            NavMeshHit hit;
            //今いる地点
            Vector3 pos0 = transform.position;

            //NavMeshを有効化
            if (agent && !agent.enabled)
            {
                agent.enabled = true;
                agent.updatePosition = true;
                agent.updateRotation = true;
            }

            //ランダムな地点を最大20回試す
            for (int i = 0; i < 20; i++)
            {
                //出発地点（現在地）
                pos = transform.position;

                //ランダムにずらす
                pos += Vector3.forward * Random.Range(-dis, dis);
                pos += Vector3.right * Random.Range(-dis, dis);
                // Unlike the pos0 overload, the vertical jitter here is as large as dis, and the
                // distance test below counts that vertical part too.
                pos += Vector3.up * Random.Range(-dis, dis);

                if (Vector3.Distance(pos0, pos) < dis * 0.5f)
                {
                    continue;
                }

                //NavMesh上の地点が見つかったら、その地点を返す
                if (NavMesh.SamplePosition(pos, out hit, 3f, 1))
                {
                    pos = hit.position;
                    agent.enabled = false;
                    return pos;
                }
            }

            //見つからなかったら、現在地を返す
            agent.enabled = false;
            // If all tries fail, the current position is returned.
            return transform.position;
        }

        /// <summary>
        /// ゾンビの次の移動先を取得
        /// </summary>
        private Vector3 getZombieNextPos(float dis)
        {
            //NavMeshを有効化
            if (agent && !agent.enabled)
            {
                agent.enabled = true;
                agent.updatePosition = true;
                agent.updateRotation = true;
            }

            Vector3 pos = Vector3.zero;
            NavMeshHit hit;
            Vector3 pos0 = transform.position;

            for (int i = 0; i < 20; i++)
            {
                //出発地点（現在地）
                pos = transform.position;

                //向いている方向を基準にランダムにずらす
                pos += transform.forward * Random.Range(-dis, dis);
                // Offsets follow the character's own forward and right axes instead of world axes,
                // so the square of candidates turns with the character.
                pos += transform.right * Random.Range(-dis, dis);
                pos += Vector3.up * Random.Range(-dis, dis);

                if (Vector3.Distance(pos0, pos) < dis * 0.5f)
                {
                    continue;
                }

                //NavMesh上の地点が見つかったら、その地点を返す
                if (NavMesh.SamplePosition(pos, out hit, 3f, 1))
                {
                    pos = hit.position;
                    agent.enabled = false;
                    return pos;
                }

            }
            agent.enabled = false;
            // Like getEscapePos, returns the current position when none of the 20 candidates lands
            // on the NavMesh.
            return transform.position;
        }

        /// <summary>
        /// 血を吐く
        /// </summary>
        private void SplashBlood(Transform tr)
        {
            //血を吐く
            if (Main.BloodOk)
            {
                // Loads the Blood prefab from Resources on each call and spawns it unrotated at
                // tr's position. Nothing spawns when Main.BloodOk is false.
                Instantiate((GameObject)Resources.Load("Blood"), tr.position, Quaternion.identity);
            }
        }

        /// <summary>
        /// ２体間の距離を取得
        /// </summary>
        private float getDistance(int no1)
        {
            // Distance from this character (own index no) to no1, read from the shared transform
            // list.
            return Vector3.Distance(Main.ch[no].transform.position, Main.ch[no1].transform.position);
        }

        /// <summary>
        /// ２体間の距離を取得
        /// </summary>
        private float getDistance(int no1, int no2)
        {
            return Vector3.Distance(Main.ch[no1].transform.position, Main.ch[no2].transform.position);
        }


        /// <summary>
        /// キャラクターの向いている方向が、相手のキャラクターの方向と合っているかどうか
        /// </summary>
        private float getDot(int no1)
        {
            // The direction is not normalised, so the result is distance times the cosine of the
            // angle. It is positive in front, negative behind, and grows with range; for example,
            // a target 10 units straight ahead gives 10.
            return Vector3.Dot(Main.ch[no].transform.forward, Main.ch[no1].transform.position - Main.ch[no].transform.position);
        }

        /// <summary>
        /// キャラクターの向いている方向が、相手のキャラクターの方向と合っているかどうか
        /// </summary>
        private float getDot(int no1, int no2)
        {
            // Same unnormalised test, taken from no1's facing toward no2.
            return Vector3.Dot(Main.ch[no1].transform.forward, Main.ch[no2].transform.position - Main.ch[no1].transform.position);
        }

        /// <summary>
        /// キャラクターの体力値
        /// </summary>
        private float getHP(int no1)
        {
            return Main.chcc[no1].hp;
        }

        /// <summary>
        /// キャラクター同士の視認処理
        /// </summary>
        private bool lookable(int no1, float maxDis)
        {
            RaycastHit hit;

            //キャラクターがいなかったら、何もしない（False返却）
            if (no1 < 0 || no1 >= Main.chcc.Count)
            {
                // Answers whether no1 is visible from this character; the kiss witness scan calls
                // it as Main.chcc[i].lookable(no, 15).
                return false;
            }

            //相手のキャラクターが消失していたら、何もしない（False返却）
            if (Main.chcc[no1] == null)
            {
                return false;
            }

            //相手のキャラクターの頭部の位置が無かったら、何もしない（False返却）
            if (Main.chcc[no1].playerHead == null)
            {
                return false;
            }

            //キャラクター自身の頭部の位置が無かったら、何もしない（False返却）
            if (playerHead == null)
            {
                // Both head objects are needed because the view test below draws a line between
                // them.
                return false;
            }

            //キャラクター間の距離を取得
            float dis = getDistance(no, no1);
            //ごく近くにいたら、Trueで返す
            if (dis < 0.5f)
            {
                // Within half a unit, the other character counts as seen whatever the facing or
                // any walls.
                return true;
            }

            //向いている方向と相手の方向の内積
            float dot = getDot(no, no1);

            //視認距離内で、ほぼ前方にいて、頭同士の間に遮る物が無ければ見える
            if (dis < maxDis
                && dot > -0.15f
                && !Physics.Linecast(playerHead.transform.position, Main.chcc[no1].playerHead.transform.position, out hit, 1
                ))
            {
                // Because getDot is unscaled, dot > -0.15 is almost exactly the front half-space
                // at any range; 10 units away it allows only about 0.9° past the side. The line
                // between the two heads uses layer mask 1, so only colliders on the Default layer
                // block the view.
                return true;
            }

            return false;
        }
    }
}
