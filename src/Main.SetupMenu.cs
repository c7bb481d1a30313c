/*
 * Rewrites the button labels of whichever menu panels are currently open under /Canvas, from
 * settings held in env1 and in fields of Main such as UImode, vr, BloodOk, ZombieSpawn, noZombie
 * and English. setButton finds each panel (Game, SetupMenu, Chat, Ghost, TopMenu) and touches its
 * buttons only when the panel exists, picking English or Japanese text for most labels from the
 * English flag. Inside the setup menu it also applies graphics quality: screen resolution,
 * directional-light shadows, the shadow object's renderer and character outlines. The low-quality
 * path writes env1.shadow and env1.outline back, and the later outline and shadow sections then
 * read those new values, so the order of sections matters.
 */
namespace Yandere
{
    using System.Security.Cryptography;
    using UnityEngine;
    using UnityEngine.AI;
    using UnityEngine.UI;

    public partial class Main : MonoBehaviour
    {
        /// <summary>
        /// Each call recomputes every label from the current state, so it holds nothing of its own
        /// between calls apart from the writes it makes to env1 and to the screen and light.
        /// Because GameObject.Find only returns active objects, each panel guard is false while
        /// that panel is hidden. Inside a guard, every child path is dereferenced directly with
        /// GetComponent, so each named button and its Text child must exist and be active, or the
        /// call throws a NullReferenceException.
        /// </summary>
        private void setButton()
        {
            // The Game panel only controls whether its chat button is shown; no label text is set
            // here.
            if (GameObject.Find("/Canvas/Game"))
            {
                // The chat button appears only when chat is switched on and UImode is 0; UImode 1
                // or 2 hides it even with chat on, and turning chat off hides it in every UI mode.
                if (env1.chatOnOff == true && UImode == 0)
                {
                    GameObject.Find("/Canvas/Game/Button8").SetActive(true);
                }
                else
                {
                    GameObject.Find("/Canvas/Game/Button8").SetActive(false);
                }
            }

            // The setup menu block is the largest section: it sets about twenty button labels,
            // then applies quality, outline and shadow settings in that order before the zombie
            // label.
            if (GameObject.Find("/Canvas/SetupMenu")) //設定の表示
            {
                // Only the six car counts 0, 3, 5, 7, 10 and 15 have a label; any other value of
                // env1.cars leaves Button56 showing whatever text it had before.
                if (env1.cars == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button56/Text").GetComponent<Text>().text = "Cars 0";
                }
                else if (env1.cars == 3)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button56/Text").GetComponent<Text>().text = "Cars 3";
                }
                else if (env1.cars == 5)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button56/Text").GetComponent<Text>().text = "Cars 5";
                }
                else if (env1.cars == 7)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button56/Text").GetComponent<Text>().text = "Cars 7";
                }
                else if (env1.cars == 10)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button56/Text").GetComponent<Text>().text = "Cars 10";
                }
                else if (env1.cars == 15)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button56/Text").GetComponent<Text>().text = "Cars 15";
                }

                // BGM volume is matched exactly against 0, 1, 0.7f and 0.3f, so a value such as
                // 0.5 matches no branch and the label keeps its previous text. The 0.7f and 0.3f
                // literals have to match the values stored in env1.vol1 bit for bit.
                if (env1.vol1 == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button17/Text").GetComponent<Text>().text = "BGM:Mute";
                }
                else if (env1.vol1 == 1)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button17/Text").GetComponent<Text>().text = "BGM:100%";
                }
                else if (env1.vol1 == 0.7f)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button17/Text").GetComponent<Text>().text = "BGM:70%";
                }
                else if (env1.vol1 == 0.3f)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button17/Text").GetComponent<Text>().text = "BGM:30%";
                }

                // Sound volume uses the same four exact values as BGM volume, and any other value
                // of env1.vol2 likewise leaves Button52 as it was.
                if (env1.vol2 == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button52/Text").GetComponent<Text>().text = "Sound:Mute";
                }
                else if (env1.vol2 == 1)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button52/Text").GetComponent<Text>().text = "Sound:100%";
                }
                else if (env1.vol2 == 0.7f)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button52/Text").GetComponent<Text>().text = "Sound:70%";
                }
                else if (env1.vol2 == 0.3f)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button52/Text").GetComponent<Text>().text = "Sound:30%";
                }

                // Any nonzero fpsMode counts as on; only 0 gives "FPS Off".
                if (env1.fpsMode == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button61/Text").GetComponent<Text>().text = "FPS Off";
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button61/Text").GetComponent<Text>().text = "FPS on";
                }

                // flyMode 0 shows the word for flying and any other value shows the word for
                // jumping, in the language chosen by English.
                if (English)
                {
                    if (env1.flyMode == 0)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button60/Text").GetComponent<Text>().text = "Fly";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button60/Text").GetComponent<Text>().text = "Jump";
                    }
                }
                else
                {
                    if (env1.flyMode == 0)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button60/Text").GetComponent<Text>().text = "飛行";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button60/Text").GetComponent<Text>().text = "ジャンプ";
                    }
                }

                // UImode has labels for 0, 1 and 2 only; a higher value leaves Button59 unchanged.
                if (UImode == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button59/Text").GetComponent<Text>().text = "UI ON";
                }
                else if (UImode == 1)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button59/Text").GetComponent<Text>().text = "UI:1";
                }
                else if (UImode == 2)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button59/Text").GetComponent<Text>().text = "UI:2";
                }

                // Hair physics is a plain bool, so exactly one of the two labels is always written
                // in each language.
                if (English)
                {
                    if (env1.hairPsysics == false)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button58/Text").GetComponent<Text>().text = "Hair Psysics\nOff";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button58/Text").GetComponent<Text>().text = "Hair Psysics\nOn";
                    }
                }
                else
                {
                    if (env1.hairPsysics == false)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button58/Text").GetComponent<Text>().text = "髪物理\nOff";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button58/Text").GetComponent<Text>().text = "髪物理\nOn";
                    }
                }

                // axis 0 is labelled as the Xbox layout and every other value as the PS4 layout.
                if (env1.axis == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button25/Text").GetComponent<Text>().text = "Xbox Pad";
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button25/Text").GetComponent<Text>().text = "PS4 Pad";
                }

                // vr is a field of Main rather than of env1; 0 means off and any other value shows
                // "VR On".
                if (vr == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button26/Text").GetComponent<Text>().text = "VR Off";
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button26/Text").GetComponent<Text>().text = "VR On";
                }

                // The blood, blood-on-clothes and chat labels go through TL with a key string,
                // while most other labels in this method choose their language inline from
                // English.
                if (BloodOk == true)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button13/Text").GetComponent<Text>().text = TL("BloodOK");
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button13/Text").GetComponent<Text>().text = TL("BloodNG");
                }

                // The key strings passed to TL contain a newline, so each key must match exactly,
                // line break included.
                if (env1.BloodOK2 == true)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button37/Text").GetComponent<Text>().text = TL("Blood Cloths\nOK");
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button37/Text").GetComponent<Text>().text = TL("Blood Cloths\nNG");
                }

                // The chat label reflects env1.chatOnOff, the same flag that decides whether
                // Button8 on the Game panel is shown.
                if (env1.chatOnOff == true)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button51/Text").GetComponent<Text>().text = TL("Chat On");
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button51/Text").GetComponent<Text>().text = TL("Chat Off");
                }

                // ZombieSpawn has labels for 0 to 4 per hour; any other value leaves Button21
                // showing its earlier text.
                if (ZombieSpawn == 1)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button21/Text").GetComponent<Text>().text = "Zombie 1/h";
                }
                else if (ZombieSpawn == 2)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button21/Text").GetComponent<Text>().text = "Zombie 2/h";
                }
                else if (ZombieSpawn == 3)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button21/Text").GetComponent<Text>().text = "Zombie 3/h";
                }
                else if (ZombieSpawn == 4)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button21/Text").GetComponent<Text>().text = "Zombie 4/h";
                }
                else if (ZombieSpawn == 0)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button21/Text").GetComponent<Text>().text = "Zombie 0/h";
                }

                // cameraSpeed is formatted with one decimal place, so 2 shows as "2.0" and 0.5 as
                // "0.5".
                if (English)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button36/Text").GetComponent<Text>().text = "Camera Rotate\nSpeed = " + env1.cameraSpeed.ToString("0.0");
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button36/Text").GetComponent<Text>().text = "カメラ回転\n速度 = " + env1.cameraSpeed.ToString("0.0");
                }

                // env1.Fps is a separate bool for first-person view and is not the same setting as
                // env1.fpsMode used for Button61 above.
                if (env1.Fps == true)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button38/Text").GetComponent<Text>().text = "First Person\nView On";
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button38/Text").GetComponent<Text>().text = "First Person\nView Off";
                }

                // The auto-talk and auto-camera labels follow the same pattern: a bool in env1
                // chooses between On and Off text in the current language.
                if (English)
                {
                    if (env1.autoTalk == true)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button42/Text").GetComponent<Text>().text = "AutoTalk On";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button42/Text").GetComponent<Text>().text = "AutoTalk Off";
                    }
                }
                else
                {
                    if (env1.autoTalk == true)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button42/Text").GetComponent<Text>().text = "話してくる";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button42/Text").GetComponent<Text>().text = "話してこない";
                    }
                }

                if (English)
                {
                    if (env1.autoCam == true)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button45/Text").GetComponent<Text>().text = "AutoCam On";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button45/Text").GetComponent<Text>().text = "AutoCam Off";
                    }
                }
                else
                {
                    if (env1.autoCam == true)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button45/Text").GetComponent<Text>().text = "自動カメラOn";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button45/Text").GetComponent<Text>().text = "自動カメラOff";
                    }
                }

                // The label uses thresholds, so quality 2 or more reads High, 1 reads Middle and
                // anything below 1, including negative values, reads Low. The resolution block
                // further down tests exact values instead, so only 2 and 0 take their own branches
                // there and every other value, such as 3 or -1, takes the full-resolution branch.
                if (English)
                {
                    if (env1.quality >= 2)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button43/Text").GetComponent<Text>().text = "High\nQuality";
                    }
                    else if (env1.quality >= 1)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button43/Text").GetComponent<Text>().text = "Middle\nQuality";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button43/Text").GetComponent<Text>().text = "Low\nQuality";
                    }
                }
                else
                {
                    if (env1.quality >= 2)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button43/Text").GetComponent<Text>().text = "高画質";
                    }
                    else if (env1.quality >= 1)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button43/Text").GetComponent<Text>().text = "中画質";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button43/Text").GetComponent<Text>().text = "低画質";
                    }
                }

                // polMax is appended as a number, so 3 shows as "Police 3" in English and with the
                // counter suffix in Japanese.
                if (English)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button49/Text").GetComponent<Text>().text = "Police " + env1.polMax;
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button49/Text").GetComponent<Text>().text = "警察 " + env1.polMax + "人";
                }

                // ghostMax is shown the same way as polMax, as a bare count after the label word.
                if (English)
                {
                    GameObject.Find("/Canvas/SetupMenu/Button50/Text").GetComponent<Text>().text = "Ghost " + env1.ghostMax;
                }
                else
                {
                    GameObject.Find("/Canvas/SetupMenu/Button50/Text").GetComponent<Text>().text = "幽霊 " + env1.ghostMax + "人";
                }

                // The girls' uniform uses separate if statements rather than else-if, but each
                // tests a different value, so at most one assignment runs. Values 0 to 10 have
                // labels; anything else leaves Button54 unchanged.
                if (English)
                {
                    if (env1.uniform == 0)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nSummer";
                    }

                    if (env1.uniform == 1)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nWinter";
                    }

                    if (env1.uniform == 2)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nBlazer1";
                    }

                    if (env1.uniform == 3)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nBlazer2";
                    }

                    if (env1.uniform == 4)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nS/W mix";
                    }

                    if (env1.uniform == 5)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nBlazer3";
                    }

                    if (env1.uniform == 6)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nBlazer4";
                    }

                    if (env1.uniform == 7)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nBlazer5";
                    }

                    if (env1.uniform == 8)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nPink";
                    }

                    if (env1.uniform == 9)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nWhite";
                    }

                    if (env1.uniform == 10)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "Girls\nWhite2";
                    }
                }
                else
                {
                    // The Japanese labels follow the same 0 to 10 numbering as the English ones,
                    // so a new uniform index needs a label added in both lists.
                    if (env1.uniform == 0)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\n夏制服";
                    }

                    if (env1.uniform == 1)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\n冬制服";
                    }

                    if (env1.uniform == 2)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\nブレザー1";
                    }

                    if (env1.uniform == 3)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\nブレザー2";
                    }

                    if (env1.uniform == 4)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\n夏冬mix";
                    }

                    if (env1.uniform == 5)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\nブレザー3";
                    }

                    if (env1.uniform == 6)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\nブレザー4";
                    }

                    if (env1.uniform == 7)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\nブレザー5";
                    }

                    if (env1.uniform == 8)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\n夏ピンク";
                    }

                    if (env1.uniform == 9)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\n冬白";
                    }

                    if (env1.uniform == 10)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button54/Text").GetComponent<Text>().text = "女子\n冬白２";
                    }
                }

                // The boys' uniform, env1.uniform2, has labels only for 0 to 7, three fewer than
                // the girls' list; a value of 8 or more leaves Button55 unchanged.
                if (English)
                {
                    if (env1.uniform2 == 0)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nSummer";
                    }

                    if (env1.uniform2 == 1)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nWinter";
                    }

                    if (env1.uniform2 == 2)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nBlazer1";
                    }

                    if (env1.uniform2 == 3)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nBlazer2";
                    }

                    if (env1.uniform2 == 4)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nS/W mix";
                    }

                    if (env1.uniform2 == 5)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nBlazer3";
                    }

                    if (env1.uniform2 == 6)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nBlazer4";
                    }

                    if (env1.uniform2 == 7)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "Boys\nBlazer5";
                    }
                }
                else
                {
                    if (env1.uniform2 == 0)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\n夏制服";
                    }

                    if (env1.uniform2 == 1)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\n冬制服";
                    }

                    if (env1.uniform2 == 2)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\nブレザー1";
                    }

                    if (env1.uniform2 == 3)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\nブレザー2";
                    }

                    if (env1.uniform2 == 4)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\n夏冬mix";
                    }

                    if (env1.uniform2 == 5)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\nブレザー3";
                    }

                    if (env1.uniform2 == 6)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\nブレザー4";
                    }

                    if (env1.uniform2 == 7)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button55/Text").GetComponent<Text>().text = "男子\nブレザー5";
                    }
                }

                // Quality is applied here, after all plain labels are written and before the
                // outline and shadow sections, because the low branch changes env1.outline and
                // env1.shadow and those sections must read the updated values.
                if (env1.quality == 2)
                {
                    Debug.Log("high");
                    // High quality sets a fullscreen resolution equal to the display's native
                    // width and height.
                    Screen.SetResolution(Display.main.systemWidth, Display.main.systemHeight, true);
                }
                else if (env1.quality == 0)
                {
                    // Low quality turns off shadows and outlines and lowers the resolution,
                    // overriding whatever the user had chosen for shadows and outlines.
                    Debug.Log("low");

                    //影
                    shadow.GetComponent<MeshRenderer>().enabled = true; //影OFF
                    // This English label is overwritten a few lines later by the shadow section,
                    // which runs with env1.shadow now false and writes "Shadow Off" or its
                    // Japanese text according to English.
                    GameObject.Find("/Canvas/SetupMenu/Button46/Text").GetComponent<Text>().text = "Shadow Off";
                    // Hard shadows from the directional light are removed here; the shadow section
                    // below sets LightShadows.None again because env1.shadow is false by then.
                    GameObject.Find("/Directional light").GetComponent<Light>().shadows = LightShadows.None;
                    // Writing false back into env1 keeps the stored setting in line with what the
                    // low branch applied, so the shadow section and any later reader of
                    // env1.shadow see shadows off.
                    env1.shadow = false;

                    //OutLine OFF
                    env1.outline = false; //アウトラインOFF
                    // setOutline runs after env1.outline is cleared, so it sees the value false.
                    setOutline();

                    //解像度を下げる
                    float rate = 1024f / Screen.width;

                    // rate scales the width down to 1024 pixels, clamped to 1 so the screen is
                    // never enlarged. For a 2048 by 1536 screen rate is 0.5; for an 800 pixel wide
                    // screen 1024/800 is 1.28, which becomes 1.
                    if (rate > 1f)
                    {
                        rate = 1f;
                    }

                    // Height is scaled by the same rate as width to keep the aspect ratio; with
                    // rate 0.5 a 2048 by 1536 screen gives ix 1024 and iy 768.
                    int ix = (int)(Screen.width * rate);
                    int iy = (int)(Screen.height * rate);

                    // SetResolution is called only when the scaled width is smaller than the
                    // current width. With rate clamped to 1, a screen 1024 pixels wide or narrower
                    // gives equal widths, so no call is made and the resolution stays as it is.
                    if (Screen.width * rate < Screen.width)
                    {
                        // The reduced resolution is applied fullscreen; with a 2048 by 1536 screen
                        // this requests 1024 by 768.
                        Screen.SetResolution(ix, iy, true);
                    }
                }
                else // quality =1
                {
                    // Any quality value other than 0 or 2 lands here and restores the native
                    // display resolution, the same call as the high branch.
                    Debug.Log("middle");
                    Screen.SetResolution(Display.main.systemWidth, Display.main.systemHeight, true);
                }

                // The outline label is written after the quality step, so under low quality it
                // always shows Off.
                if (env1.outline == true)
                {
                    if (English)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button53/Text").GetComponent<Text>().text = "Outline On";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button53/Text").GetComponent<Text>().text = "キャラ枠線 On";
                    }
                }
                else
                {
                    if (English)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button53/Text").GetComponent<Text>().text = "Outline Off";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button53/Text").GetComponent<Text>().text = "キャラ枠線 Off";
                    }
                }

                // The shadow object's MeshRenderer is hidden exactly when the directional light
                // casts hard shadows, and shown when light shadows are None, so exactly one of the
                // two is active.
                if (env1.shadow == true)
                {
                    // Setting both the renderer and the light here on every call means the scene's
                    // shadow state follows env1.shadow even if another part of the program changed
                    // them.
                    shadow.GetComponent<MeshRenderer>().enabled = false;
                    GameObject.Find("/Directional light").GetComponent<Light>().shadows = LightShadows.Hard;

                    if (English)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button46/Text").GetComponent<Text>().text = "Shadow On";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button46/Text").GetComponent<Text>().text = "影あり";
                    }
                }
                else
                {
                    // This branch repeats what the low-quality branch did, so a second pass
                    // through the same values leaves the scene unchanged.
                    shadow.GetComponent<MeshRenderer>().enabled = true;
                    GameObject.Find("/Directional light").GetComponent<Light>().shadows = LightShadows.None;

                    if (English)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button46/Text").GetComponent<Text>().text = "Shadow Off";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button46/Text").GetComponent<Text>().text = "影なし";
                    }
                }

                // noZombie true shows the zombies-off text, false the zombies-on text, in either
                // language.
                if (English)
                {
                    if (noZombie == true)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button57/Text").GetComponent<Text>().text = "Zombie OFF";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button57/Text").GetComponent<Text>().text = "Zombie ON";
                    }
                }
                else
                {
                    if (noZombie == true)
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button57/Text").GetComponent<Text>().text = "ゾンビなし";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/SetupMenu/Button57/Text").GetComponent<Text>().text = "ゾンビあり";
                    }
                }
            }

            // The chat panel's room button shows the room chosen in env1.chatRoomNo, with an else
            // branch so an unknown value reads as the world room.
            if (GameObject.Find("/Canvas/Chat"))
            {
                if (English)
                {
                    // In English mode room 1 is changed to 0 in env1 itself before the label is
                    // chosen, so the stored value changes and the label then falls through to
                    // "World". This write happens only while the Chat panel is active.
                    if (env1.chatRoomNo == 1)
                    {
                        env1.chatRoomNo = 0;
                    }

                    // Rooms 2, 3 and 4 are shown as rooms 1, 2 and 3, so the displayed number is
                    // chatRoomNo minus 1; for example chatRoomNo 3 shows "Room.2".
                    if (env1.chatRoomNo == 1)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "Japan";
                    }
                    else if (env1.chatRoomNo == 2)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "Room.1";
                    }
                    else if (env1.chatRoomNo == 3)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "Room.2";
                    }
                    else if (env1.chatRoomNo == 4)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "Room.3";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "World";
                    }
                }
                else
                {
                    if (env1.chatRoomNo == 1)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "日本";
                    }
                    else if (env1.chatRoomNo == 2)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "ルーム1";
                    }
                    else if (env1.chatRoomNo == 3)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "ルーム2";
                    }
                    else if (env1.chatRoomNo == 4)
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "ルーム3";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/Chat/Button (2)/Text").GetComponent<Text>().text = "全世界";
                    }
                }
            }

            // The ghost panel shows the same room name as the chat panel, read from
            // env1.chatRoomNo, plus a position-update button label.
            if (GameObject.Find("/Canvas/Ghost"))
            {
                if (English)
                {
                    GameObject.Find("/Canvas/Ghost/Button/Text").GetComponent<Text>().text = "Position Update";
                }
                else
                {
                    GameObject.Find("/Canvas/Ghost/Button/Text").GetComponent<Text>().text = "位置更新";
                }

                // No reset of room 1 happens here, so in English mode with the Chat panel hidden,
                // chatRoomNo 1 shows "Japan" on the ghost panel; if both panels are active, the
                // Chat block runs first and has already turned 1 into 0, giving "World".
                if (English)
                {
                    if (env1.chatRoomNo == 1)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "Japan";
                    }
                    else if (env1.chatRoomNo == 2)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "Room.1";
                    }
                    else if (env1.chatRoomNo == 3)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "Room.2";
                    }
                    else if (env1.chatRoomNo == 4)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "Room.3";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "World";
                    }
                }
                else
                {
                    if (env1.chatRoomNo == 1)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "日本";
                    }
                    else if (env1.chatRoomNo == 2)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "ルーム1";
                    }
                    else if (env1.chatRoomNo == 3)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "ルーム2";
                    }
                    else if (env1.chatRoomNo == 4)
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "ルーム3";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/Ghost/Button (1)/Text").GetComponent<Text>().text = "全世界";
                    }
                }
            }

            // The top menu sets the screen side, the student count and the chosen character model.
            if (GameObject.Find("/Canvas/TopMenu")) //設定の表示
            {
                if (English)
                {
                    // landScape true shows the left side and false the right side.
                    if (env1.landScape == true)
                    {
                        GameObject.Find("/Canvas/TopMenu/Button21/Text").GetComponent<Text>().text = "LandScape\nLeft";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/TopMenu/Button21/Text").GetComponent<Text>().text = "LandScape\nRight";
                    }

                    // studentMax of -1 stands for all students; any other value is shown with 4
                    // added.
                    if (env1.studentMax == -1)
                    {
                        GameObject.Find("/Canvas/TopMenu/Button20/Text").GetComponent<Text>().text = "Students\nALL";
                    }
                    else
                    {
                        // For example studentMax 6 shows "Students" followed by 10 on the next
                        // line; the Japanese branch applies the same +4.
                        GameObject.Find("/Canvas/TopMenu/Button20/Text").GetComponent<Text>().text = "Students\n" + (env1.studentMax + 4);
                    }
                }
                else
                {
                    if (env1.landScape == true)
                    {
                        GameObject.Find("/Canvas/TopMenu/Button21/Text").GetComponent<Text>().text = "画面左";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/TopMenu/Button21/Text").GetComponent<Text>().text = "画面右";
                    }

                    if (env1.studentMax == -1)
                    {
                        GameObject.Find("/Canvas/TopMenu/Button20/Text").GetComponent<Text>().text = "生徒数\n全員";
                    }
                    else
                    {
                        GameObject.Find("/Canvas/TopMenu/Button20/Text").GetComponent<Text>().text = "生徒数\n" + (env1.studentMax + 4);
                    }
                }

                // A named model is shown only when sex is 0 and model is 0 to 3; the four checks
                // are tried in order and the first match wins.
                if (env1.sex == 0 && env1.model == 0)
                {
                    GameObject.Find("/Canvas/TopMenu/Button18/Text").GetComponent<Text>().text = "Girl1";
                }
                else if (env1.sex == 0 && env1.model == 1)
                {
                    GameObject.Find("/Canvas/TopMenu/Button18/Text").GetComponent<Text>().text = "Girl2";
                }
                else if (env1.sex == 0 && env1.model == 2)
                {
                    GameObject.Find("/Canvas/TopMenu/Button18/Text").GetComponent<Text>().text = "Naoko";
                }
                else if (env1.sex == 0 && env1.model == 3)
                {
                    GameObject.Find("/Canvas/TopMenu/Button18/Text").GetComponent<Text>().text = "Sakura";
                }
                else
                {
                    // Every other combination, including any nonzero sex and sex 0 with a model
                    // above 3, falls through to the "Boy" label.
                    GameObject.Find("/Canvas/TopMenu/Button18/Text").GetComponent<Text>().text = "Boy";
                }
            }
        }
    }
}
