using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    public class PlayerTests
    {
        static void Stick(float x, float y)
        {
            Input.SetAxis("Horizontal", x);
            Input.SetAxis("Vertical", y);
        }

        // J16: the left stick walks the player along the camera's view and turns it to face the way; hunger slows it.
        [Fact]
        public void TheLeftStickWalksAndTurnsThePlayerAndHungerSlowsIt()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            Engine.Run(0.5f);
            Vector3 start = player.transform.position;
            try
            {
                Stick(0f, 1f);
                Engine.Run(1f);
                Assert.InRange(player.transform.position.z - start.z, 4.2f, 4.6f);
                Stick(1f, 0f);
                Engine.Run(0.1f);
                Assert.InRange(player.transform.eulerAngles.y, 89f, 91f);
                Assert.Equal(3f, player.speed, 3);

                player.hungry = 95f;
                Engine.Run(0.1f);
                Assert.Equal(2.1f, player.speed, 3);
            }
            finally { Stick(0f, 0f); }
            Engine.Run(0.1f);
            Assert.Equal(0f, player.speed);
            Assert.Empty(Engine.Exceptions);
        }

        // J21: the wardrobe buttons put a hat on and take it off again, give cat ears and change the hair.
        [Fact]
        public void WardrobeButtonsChangeThePlayersLook()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            void Click(int b) { GameObject.Find("/Canvas/ItemMenu/Button" + b).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); Engine.Step(); }
            bool Wears(string name) => player.GetComponentsInChildren<Transform>(true).Any(t => t.name == name);

            Click(57);
            Assert.True(Wears("witchCap"));
            Click(57);
            Assert.False(Wears("witchCap"));
            Click(2);
            Assert.Equal(2, player.nekoMimi);
            Assert.True(Wears("Neko01"));
            Click(67);
            Assert.Equal(45, player.hairNo);
            Assert.Empty(Engine.Exceptions);
        }

        // J23: the status line shows the player's HP, hunger, money and reputation; the name tag its name
        // and class; emotion marks show.
        [Fact]
        public void TheScreenShowsStatusNameTagAndEmotionMarks()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            player.money = 2500;
            Engine.Run(0.5f);
            Assert.StartsWith("HP100.0 Hungry", player.StatusText2.text);
            Assert.Contains("$25.0 Eval", player.StatusText2.text);
            Assert.Equal(player.getName(player.no) + "\n(Class1 #3)", player.StatusText.text);

            // A student the player pleases smiles: a balloon line and the smile mark.
            var girl = Main.chcc.First(c => c.no != main.playerNo && c.type == 0 && c.sex == 1);
            girl.sendEval(player.no, 1f);
            Engine.Step();
            Assert.True(girl.SmileImage.enabled && !girl.NamidaImage.enabled);
            Assert.Contains(girl.fukidasi.text, girl.goodE);
        }

        // J19: no damage in the first 5 s nor within 0.4 s of a hit; damage takes HP (x1.3) and the victim cries out;
        // a hit past the HP left kills, and the player is the murderer.
        [Fact]
        public void DamageFromThePlayerHurtsThenKills()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            var victim = Main.chcc.First(c => c.no != main.playerNo && c.type == 0 && !c.isDead);
            Engine.Run(0.5f);
            float hp = victim.hp;
            victim.getDamage2(player.no, "Arm", victim.transform.position, Vector3.forward, 1f, 10f);
            Assert.Equal(hp, victim.hp);

            victim.timer3 = 0f; // as if the first 5 s had passed
            victim.getDamage2(player.no, "Arm", victim.transform.position, Vector3.forward, 1f, 10f);
            Assert.Equal(hp - 13f, victim.hp, 3);
            Assert.False(victim.isDead);
            Assert.Equal("Ouch!", victim.fukidasi.text);
            victim.getDamage2(player.no, "Head", victim.transform.position, Vector3.forward, 1f, 1000f);
            Assert.Equal(hp - 13f, victim.hp, 3);

            Engine.Run(0.5f);
            victim.getDamage2(player.no, "Head", victim.transform.position, Vector3.forward, 1f, 1000f);
            Assert.Equal(0f, victim.hp);
            Assert.True(victim.isDead);
            Assert.True(player.nowMurder);
        }
    }
}
