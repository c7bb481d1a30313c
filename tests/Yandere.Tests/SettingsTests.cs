/*
 * Starts the game through Game.Start, changes the look, club, settings, missions or a save slot,
 * stores them with envSave, SetMissionComplete or the save menu, then starts again or loads and
 * checks that values, labels and scene objects follow. The language comes from YANDERE_LANGUAGE,
 * which has to be set before Game.Start to take effect. Several checks need one Engine.Step after
 * the start, since the stored look and labels go on only after the characters' Start. Dispose runs
 * after every test, so the next test starts from a new game's settings.
 */
using System;
using System.Linq;
using DataUseful;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Yandere.Tests
{
    // Settings, saved games, missions, language and the setup-menu labels (J02-J06). The settings and missions saved
    // here are put back to a new game's afterwards, as the other tests start from them.
    public class SettingsTests : IDisposable
    {
        public void Dispose()
        {
            // Clearing the variable first lets the next Game.Start fall back to English, as
            // StartTests expects.
            Environment.SetEnvironmentVariable("YANDERE_LANGUAGE", null);
            SaveData.SetClass("env1", new Main.envData());
            SaveData.SetClass("mis1", new missionData());
            // Save writes the reset records out, so a later start reads the defaults and not what
            // this test stored.
            SaveData.Save();
        }

        /// <summary>
        /// GameObject.Find returns null for a wrong path, so a mistyped path fails here with a
        /// NullReferenceException.
        /// </summary>
        static string Label(string path) => GameObject.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Invoking onClick directly needs no pointer input; it fills main.mission with one line
        /// per mission.
        /// </summary>
        static void OpenMissions() { GameObject.Find("/Canvas/TopMenu/Mission").GetComponent<Button>().onClick.Invoke(); }

        [Fact]
        public void TheLookAndTheCouncilSavedByEnvSaveComeBackAtTheNextStart()
        {
            var main = Game.Start();
            main.setLockItems(60);          // the wardrobe's hair style 38
            main.setLockItems(2);           // cat ears (Neko01)
            Main.chcc[2].clubNo = 102;      // the council
            // envSave stores the look and club, and the second Game.Start below has to read them
            // back.
            main.envSave();

            main = Game.Start();
            Engine.Step();                  // the look goes on after the characters' Start
            var player = Main.chcc[2];
            // Selecting ToString makes a failure print each exception's full text.
            Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));
            Assert.Equal(38, player.hairNo);
            var hair = player.GetComponentsInChildren<MeshRenderer>().Where(r => r.name.StartsWith("Hair00"));
            // Of all the Hair00 renderers, exactly one is enabled, and style 38 gives the name
            // Hair0038.
            Assert.Equal("Hair0038", Assert.Single(hair, r => r.enabled).name);
            Assert.Equal(102, player.clubNo);
            Assert.True(player.isArmBand && player.armBand.enabled);
            // The council's armband uses the fourth material of main.armBands.
            Assert.Same(main.armBands[3], player.armBand.sharedMaterial);
            Assert.Equal(2, player.nekoMimi);
            Assert.Contains(player.GetComponentsInChildren<Transform>(), t => t.name == "Neko01");
        }

        [Fact]
        public void AGameSavedToASlotIsLoadedBackInTheMorning()
        {
            var main = Game.Start();
            main.day = 3;
            Main.chcc[2].money = 5000;
            Main.chcc[10].reputation[2] = 30f;
            Main.chcc[10].lover = 2;
            GameObject.Find("/Canvas/SaveMenu/Save1").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("SAVE GAME", Label("/Canvas/Game/Message"));

            // These values change after saving, so the load has to overwrite each one.
            main.day = 5;
            Main.chcc[2].money = 0;
            Main.chcc[10].reputation[2] = -10f;
            Main.chcc[10].lover = -1;
            GameObject.Find("/Canvas/SaveMenu/Load1").GetComponent<Button>().onClick.Invoke();

            Assert.Equal(3, main.day);
            Assert.Equal(5000, Main.chcc[2].money);
            Assert.Equal(30f, Main.chcc[10].reputation[2]);
            Assert.Equal(2, Main.chcc[10].lover);
            // 7 × 3600 = 25200 s, 07:00, so loading resets the clock to morning instead of keeping
            // the saved time.
            Assert.Equal(7 * 3600f, main.datetime);
            Assert.StartsWith("Load Game: Time goes back to morning", Label("/Canvas/Game/Message"));
        }

        [Fact]
        public void AMissionIsMarkedOnceAndSavedAndTheListShowsItsStateAndRewardInEnglishAndJapanese()
        {
            var main = Game.Start();
            main.SetMissionComplete(2);
            main.mis1.locked[3] = 2;
            main.SetMissionComplete(3);     // a reward received stays received
            // SetMissionComplete stores mis1 itself, with no envSave, and locked goes 0 → 1.
            Assert.Equal(1, SaveData.GetClass<missionData>("mis1", null).locked[2]);
            Assert.Equal(2, main.mis1.locked[3]);

            OpenMissions();
            var lines = main.mission.Select(m => m.GetComponentInChildren<Text>().text).ToList();
            Assert.Equal(main.missionMax, lines.Count);
            // Locked 0, 1 and 2 show as Not Achieved, Get Award Possible and Complete, and index i
            // shows as #(i+1).
            Assert.Equal("#1. Mission 1 [Not Achieved] Reward:$0 0GP", lines[0]);
            Assert.Equal("#3. Compliment someone [Get Award Possible] Reward:$10 10GP", lines[2]);
            Assert.EndsWith(" [Complete] Reward:$0 0GP", lines[3]);

            Environment.SetEnvironmentVariable("YANDERE_LANGUAGE", "Japanese");
            main = Game.Start();
            OpenMissions();
            // The same reward of $10 shows as 1000円, one hundred times the dollar figure.
            Assert.Equal("#3. 誰かをほめる [達成:報酬受取可] 報酬:1000円 10GP", main.mission[2].GetComponentInChildren<Text>().text);
            Assert.Equal("達成報酬は職員室で校長より受け取れます", Label("/Canvas/Mission/Text"));
        }

        [Fact]
        public void SpanishTranslatesThroughTheTableAndUnknownTextStaysAsItIs()
        {
            Environment.SetEnvironmentVariable("YANDERE_LANGUAGE", "Spanish");
            var main = Game.Start();

            // Spanish leaves the English flag on as well, so English text is what gets looked up
            // in the table.
            Assert.True(Main.English && Main.Spanish);
            Assert.Equal("Ropa con sangre\nSÍ", Label("/Canvas/SetupMenu/Button37/Text"));
            Assert.Equal(" [Completado]", main.TL(" [Complete]"));
            // TL returns text that is missing from the table unchanged.
            Assert.Equal("no such text", main.TL("no such text"));
        }

        [Fact]
        public void LowQualitySavedInTheSettingsTurnsShadowsAndOutlinesOffAtTheNextStart()
        {
            var main = Game.Start();
            main.env1.quality = 0;
            main.env1.cars = 10;
            main.envSave();

            main = Game.Start();
            Engine.Step();
            Assert.Equal("Low\nQuality", Label("/Canvas/SetupMenu/Button43/Text"));
            Assert.Equal("Cars 10", Label("/Canvas/SetupMenu/Button56/Text"));
            Assert.Equal("Shadow Off", Label("/Canvas/SetupMenu/Button46/Text"));
            Assert.Equal("Outline Off", Label("/Canvas/SetupMenu/Button53/Text"));
            Assert.False(main.env1.shadow || main.env1.outline);
            Assert.Equal(LightShadows.None, GameObject.Find("/Directional light").GetComponent<Light>().shadows);
            // With the light's shadows off, this shadow mesh stays shown.
            Assert.True(main.shadow.GetComponent<MeshRenderer>().enabled);
            // With outlines off, the skin uses Toon/Basic.
            Assert.All(Main.chcc[2].skinRender.sharedMaterials, m => Assert.Equal("Toon/Basic", m.shader.name));
            // Low quality gives a 1024-wide screen, and high quality gives 1280.
            Assert.Equal(1024, Screen.width);

            main.env1.quality = 2;          // back to high: the full screen again
            main.envSave();
            Game.Start();
            Assert.Equal(1280, Screen.width);
        }
    }
}
