/*
 * Checks that a new game registers every character under its own index, loads its data and lets
 * the clock run from 07:00.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Yandere.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsWithEveryoneRegisteredItsDataLoadedAndTheDayRunning()
        {
            var main = Game.Start();
            Engine.Run(5f);

            Assert.Empty(Engine.Exceptions);
            Assert.True(main.loadComplete && main.loadComplete3);
            for (int i = 0; i < Main.chcc.Count; i++)
            {
                Assert.Equal(i, Main.chcc[i].no);
                // Main.ch and Main.chcc have to line up by index.
                Assert.Same(Main.ch[i], Main.chcc[i].gameObject);
            }
            Assert.Equal(2, main.playerNo);
            Assert.True(Main.English);
            Assert.True(main.mis1.locked.Length >= main.missionMax);
            Assert.Equal("Sangre SÍ", Main.MultiLang["BloodOK"]);
            // With English on, this label keeps the key's text.
            Assert.Equal("BloodOK", GameObject.Find("/Canvas/SetupMenu/Button13/Text").GetComponent<Text>().text);
            // 5 s of play moves the clock about 300 s past 25200, so game time runs at about 60
            // times real time.
            Assert.InRange(main.datetime, 7 * 3600 + 290, 7 * 3600 + 310);
            Assert.Contains(Main.chcc, c => c.no != main.playerNo && c.state != 0);
        }
    }
}
