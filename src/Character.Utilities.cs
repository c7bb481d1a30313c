/*
 * Utility members of the partial Character component. They fit colliders to named bones of the
 * character's rig, decide from the character's Main.chcc entry whether its cosNo costume number
 * matches its type, and find child objects by name. They also set the emotionFace code, play
 * sounds through the character's audioSource at the volume in main.env1.vol2, and sort held
 * objects into foods and drinks by their exact names. The st enum fixes the number of each
 * behaviour state, and stateInfo bundles a state number with a goal.
 */
using UnityEngine;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        // 0 : free time
        // 1 : escape
        // 2 : escape2 (shoose direction)
        // 3 : goto accident
        // 4 : goto capture
        // 47 : basement
        // 48 : catchball
        // 49 : in box
        // 5: goto locker
        // 6: goto locker2
        // 9 : goto tennis club
        // 10 : goto swimming
        // 23 : goto game
        // 25: goto karate
        // 29 : goto basketball
        // 43: goto music
        // 44: goto soccer
        // 45: goto cooking
        // 46 : gotoGardeningClub
        // 51 : gotoBaseBallClub
        // 7 : goto gate
        // 8 : goto gate2
        // 11 : goto classroom
        // 12 : goto school
        // 13 : stay class
        // 50 : clean school
        // 14 : fin study
        // 15 : fin doing club
        // 38 : library
        // 39 : council
        // 40 : sea
        // 52 : shrine (jinja)
        // 53 : sadou club (tea)
        // 41 : bad status
        // 42 : reimu
        // 18 : toilet
        // 37 : toilet (men)
        // 30 : girl's all meetings
        // 31 : physical measure
        // 54 : barber
        // 55 : clothes shop
        // 16 : goto shop
        // 17 : wait shop
        // 26 : goto shop2
        // 27 : wait shop2
        // 34: cafe
        // 35: cafeMaid counter
        // 28 : attack
        // 19 : talking
        // 20 : follow me
        // 21: call
        // 22: zombie
        // 24: home
        // 32: home2
        // 36: zombie2
        // 33: sakura
        // 99: idle
        enum st
        {
            /// <summary>
            /// Every member has an explicit value, so the numbers follow the list above and not the
            /// order of declaration; reordering lines keeps them, while changing a value changes
            /// what that number means.
            /// </summary>
            freetime = 0,
            escape = 1,
            escape2 = 2,
            gotoAccident = 3,
            gotoCapture = 4,
            basement = 47,
            catchball = 48,
            inBox = 49,
            gotoLocker = 5,
            gotoLocker2 = 6,
            toTennisClub = 9,
            toSwimmingClub = 10,
            toGameClub = 23,
            toKarateClub = 25,
            toBaskeClub = 29,
            toMusicClub = 43,
            toSoccerClub = 44,
            toCookingClub = 45,
            toGardeningClub = 46,
            toBaseBallClub = 51,
            gotoGate = 7,
            gotoGate2 = 8,
            gotoClassRoom = 11,
            gotoSchool = 12,
            afterSchool = 13,
            cleanSchool = 50,
            finStudy = 14,
            finStudyAll = 15,
            library = 38,
            council = 39,
            sea = 40,
            shrine = 52,
            sadouClub = 53,
            bad = 41,
            reimu = 42,
            actToilet = 18,
            mensToilet = 37,
            allSchoolMeetings = 30,
            physicalMeasure = 31,
            barber = 54,
            clothes = 55,
            gotoShop = 16,
            waitShop = 17,
            gotoShop2 = 26,
            waitShop2 = 27,
            cafe = 34,
            cafeMaid = 35,
            attack = 28,
            talking = 19,
            FollowMe = 20,
            Call = 21,
            zombie = 22,
            home = 24,
            home2 = 32,
            zombie2 = 36,
            sakura = 33,
            idle = 99
        };

        /// <summary>
        /// Being a struct, assigning a stateInfo copies the state number, goal position, goal
        /// object and goalNo together.
        /// </summary>
        struct stateInfo
        {
            public int state;
            public Vector3 goalPos;
            public GameObject goal;
            public int goalNo;
        }

        /// <summary>
        /// Precondition: some child of this character must contain name in its name, because
        /// FindDeep returns null otherwise and par is used at once. Each call adds a fresh
        /// collider, and isTrigger follows asTrigger.
        /// </summary>
        private void setPartsCollider(string name, Rigidbody parent, bool asTrigger)
        {
            GameObject par = FindDeep(gameObject, name);

            // Any bone whose name contains "Head" gets a sphere of radius 0.1 raised 0.1 along its
            // local Y axis. None of the later branches touch it, because they all test for other
            // substrings.
            if (name.IndexOf("Head") >= 0)
            {
                par.AddComponent(typeof(SphereCollider));
                par.GetComponent<SphereCollider>().center = new Vector3(0, 0.1f, 0f);
                par.GetComponent<SphereCollider>().radius = 0.1f;
                par.GetComponent<SphereCollider>().isTrigger = asTrigger;
            }
            else
            {
                // Capsules start lying along the bone's local X axis (direction 0) with height 0.2
                // and radius 0.1. The branches below then resize them for each limb; a bone that
                // matches none of them keeps these values.
                par.AddComponent(typeof(CapsuleCollider));
                par.GetComponent<CapsuleCollider>().direction = 0;
                par.GetComponent<CapsuleCollider>().height = 0.2f;
                par.GetComponent<CapsuleCollider>().radius = 0.1f;
                par.GetComponent<CapsuleCollider>().isTrigger = asTrigger;
            }

            // These tests use the name argument, not the name of the found object. "RightArm" is
            // not a substring of "RightForeArm", so upper arms and forearms each reach their own
            // branch.
            if (name.IndexOf("RightArm") >= 0 || name.IndexOf("LeftArm") >= 0)
            {
                par.GetComponent<CapsuleCollider>().height = 0.2f;
                par.GetComponent<CapsuleCollider>().radius = 0.06f;
            }
            else if (name.IndexOf("ForeArm") >= 0)
            {
                par.GetComponent<CapsuleCollider>().height = 0.3f;
                par.GetComponent<CapsuleCollider>().radius = 0.07f;
            }
            else if (name.IndexOf("UpLeg") >= 0)
            {
                // Thigh capsules turn to the Y axis, and their center sits half their height below
                // the joint (-0.159 = -0.318 / 2), so the capsule reaches down from the hip joint.
                // "UpLeg" is tested before "RightLeg"/"LeftLeg" so that thighs keep these sizes.
                par.GetComponent<CapsuleCollider>().direction = 1;
                par.GetComponent<CapsuleCollider>().center = new Vector3(0f, -0.159f, 0f);
                par.GetComponent<CapsuleCollider>().height = 0.318f;
                par.GetComponent<CapsuleCollider>().radius = 0.095f;
            }
            else if (name.IndexOf("RightLeg") >= 0 || name.IndexOf("LeftLeg") >= 0)
            {
                // A center of -0.1 with height 0.4 makes the lower-leg capsule reach from 0.1
                // above the joint to 0.3 below it.
                par.GetComponent<CapsuleCollider>().direction = 1;
                par.GetComponent<CapsuleCollider>().center = new Vector3(0f, -0.1f, 0f);
                par.GetComponent<CapsuleCollider>().height = 0.4f;
                par.GetComponent<CapsuleCollider>().radius = 0.08f;
            }
            else if (name.IndexOf("RightFoot") >= 0 || name.IndexOf("LeftFoot") >= 0)
            {
                // Foot capsules lie along Z and are shifted down and forward (0, -0.04, 0.03) to
                // sit under the foot.
                par.GetComponent<CapsuleCollider>().direction = 2;
                par.GetComponent<CapsuleCollider>().height = 0.3f;
                par.GetComponent<CapsuleCollider>().radius = 0.04f;
                par.GetComponent<CapsuleCollider>().center = new Vector3(0f, -0.04f, 0.03f);
            }
        }


        // 制服チェック
        public bool isUniform(int no2)
        {
            // Only cosNo decides the answer: types 1–3 need 2, type 5 needs 11, type 4 needs 12,
            // type 46 needs 41, and types 40 and 41 both need 7. Type 0 checks a list that depends
            // on sex and model. Any other type counts as always in uniform, whatever its cosNo.
            if (Main.chcc[no2].type >= 1 && Main.chcc[no2].type <= 3)
            {
                if (Main.chcc[no2].cosNo == 2) return true;
                else return false;
            }
            else if (Main.chcc[no2].type == 5)
            { // 水着
                if (Main.chcc[no2].cosNo == 11) return true;
                else return false;
            }
            else if (Main.chcc[no2].type == 4)
            { // レオタード
                if (Main.chcc[no2].cosNo == 12) return true;
                else return false;
            }
            else if (Main.chcc[no2].type == 46)
            { // 体操服
                if (Main.chcc[no2].cosNo == 41) return true;
                else return false;
            }
            else if (Main.chcc[no2].type == 40)
            { // 私服
                if (Main.chcc[no2].cosNo == 7) return true;
                else return false;
            }
            else if (Main.chcc[no2].type == 41)
            { // 私服
                if (Main.chcc[no2].cosNo == 7) return true;
                else return false;
            }
            else if (Main.chcc[no2].type == 0)
            {
                // The allowed lists differ by model. For example, cosNo 8 is accepted for sex 0
                // model 0 but rejected for model 1, whose range starts at 9, and cosNo 12 is
                // rejected for both.
                if (Main.chcc[no2].sex == 0 && Main.chcc[no2].model == 0)
                {
                    if (
                    (Main.chcc[no2].cosNo >= 0 && Main.chcc[no2].cosNo <= 1) ||
                    (Main.chcc[no2].cosNo >= 8 && Main.chcc[no2].cosNo <= 10) ||
                    (Main.chcc[no2].cosNo >= 13 && Main.chcc[no2].cosNo <= 23) ||
                    (Main.chcc[no2].cosNo == 25) ||
                    (Main.chcc[no2].cosNo >= 30 && Main.chcc[no2].cosNo <= 31) ||
                    (Main.chcc[no2].cosNo >= 36 && Main.chcc[no2].cosNo <= 48)
                    ) return true;
                }
                if (Main.chcc[no2].sex == 0 && Main.chcc[no2].model == 1)
                {
                    if (
                    (Main.chcc[no2].cosNo >= 0 && Main.chcc[no2].cosNo <= 1) ||
                    (Main.chcc[no2].cosNo >= 9 && Main.chcc[no2].cosNo <= 11) ||
                    (Main.chcc[no2].cosNo >= 13 && Main.chcc[no2].cosNo <= 23) ||
                     (Main.chcc[no2].cosNo == 25) ||
                    (Main.chcc[no2].cosNo >= 30 && Main.chcc[no2].cosNo <= 31) ||
                    (Main.chcc[no2].cosNo >= 33 && Main.chcc[no2].cosNo <= 41) ||
                    (Main.chcc[no2].cosNo >= 46 && Main.chcc[no2].cosNo <= 50)
                    ) return true;
                }
                if (Main.chcc[no2].sex == 1)
                {
                    if (
                    (Main.chcc[no2].cosNo == 0) ||
                    (Main.chcc[no2].cosNo == 6) ||
                    (Main.chcc[no2].cosNo == 7) ||
                    (Main.chcc[no2].cosNo == 8) ||
                    (Main.chcc[no2].cosNo == 9) ||
                    (Main.chcc[no2].cosNo == 10)
                    ) return true;
                }
                // Type 0 with any sex/model pair not listed above, such as sex 0 with model 2,
                // ends here and is never in uniform.
                return false;
            }
            else return true;
        }

        string TL(string text)
        {
            return main.TL(text);
        }
        GameObject FindDeep(GameObject self, string name)
        {
            // GetComponentsInChildren includes self and walks depth-first, so a matching name on
            // self or on a shallower object wins. The match is by substring, so "Head" also
            // matches any later bone whose name contains it, but only the first match is returned.
            Transform[] ts = self.GetComponentsInChildren<Transform>();

            foreach (Transform t in ts)
            {
                if (t.name.IndexOf(name) >= 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
        GameObject FindDeep2(GameObject self, string name)
        {
            Transform[] ts = self.GetComponentsInChildren<Transform>();

            foreach (Transform t in ts)
            {
                // FindDeep2 walks the same order as FindDeep but needs the whole name to match
                // exactly.
                if (t.name == name)
                {
                    return t.gameObject;
                }
            }
            return null;
        }


        void updateEmotionFace()
        {
        }


        void DeadFace()
        {
            // The face codes set by these methods are 0 normal, 1 angry, 2 scared and 3 dead.
            emotionFace = 3;
        }
        void AngryFace()
        {
            emotionFace = 1;
        }
        void ScaredFace()
        {
            emotionFace = 2;
        }
        void NormalFace()
        {
            emotionFace = 0;
        }

        void NormalFace0()
        {
        }
        void AngryFace0()
        {
        }
        void ScaredFace0()
        {
        }
        void DeadFace0()
        {
        }
        void JoyFace(int no2)
        {
        }
        void SadFace(int no2)
        {
        }

        void SetActive(GameObject parent, string name, bool b)
        {
            // Iterating a Transform visits only direct children, so deeper objects are never
            // found. Only the first child with that exact name is toggled.
            foreach (Transform ob in parent.transform)
            {
                if (ob.name == name)
                {
                    ob.gameObject.SetActive(b);
                    return;
                }
            }
        }

        public void playSound(AudioClip au)
        {
            audioSource.volume = main.env1.vol2;
            // The volume is set on every call, but the one-shot plays only when distCamera is
            // under 20, so farther characters stay silent.
            if (distCamera < 20)
            {
                audioSource.PlayOneShot(au);
            }
        }
        public void playSoundLoop(AudioClip au)
        {
            audioSource.volume = main.env1.vol2;
            // The looping clip takes no distance check and keeps playing until stopSound; it
            // replaces whatever clip the source held.
            audioSource.loop = true;
            audioSource.clip = au;
            audioSource.Play();
        }
        public void stopSound()
        {
            audioSource.Stop();
        }
        void bug(int a)
        {
            Debug.Log("Bug exist " + a);
        }


        public bool isFoods(GameObject ob)
        {
            for (int i = 0; i < foods.Length; i++)
            {
                // The null check sits inside the loop, so a null object and an empty foods array
                // both reach a false result.
                if (ob == null) return false;
                // The match is on the exact object name, and the entry at index 13 is never
                // counted as food even when the names match.
                if (ob.name == foods[i] && i != 13)
                {
                    return true;
                }
            }
            return false;
        }
        bool isDrink(GameObject ob)
        {
            if (ob == null) return false;
            // Names must match exactly and are case-sensitive, so "cola" or "Cola(Clone)" would
            // not count.
            if (ob.name == "Cola") return true;
            if (ob.name == "water_bottle") return true;
            if (ob.name == "Milk") return true;
            if (ob.name == "drink") return true;
            if (ob.name == "Beer") return true;
            return false;
        }
        bool isBuyFood(int foodNo)
        {
            // Both ranges are inclusive: 2–10 and 16–20 return true, while for example 11 and 15
            // return false.
            if (foodNo >= 2 && foodNo <= 10)
            {
                return true;
            }
            if (foodNo >= 16 && foodNo <= 20)
            {
                return true;
            }
            return false;
        }
    }
}
