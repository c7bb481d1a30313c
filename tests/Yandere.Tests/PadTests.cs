using System.Linq;
using DataUseful;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Yandere.Tests
{
    // The player's pad buttons (Character.Player2) on what the scene holds: vehicles, the ski lift, items, weapons,
    // bodies, the sand spot, talks and the claw crane.
    public class PadTests
    {
        // A started game whose first 5 s (no harm taken) have passed, with the player put at a spot.
        static Character PlayerAt(Vector3 spot)
        {
            var main = Game.Start();
            Engine.Run(6f);
            var player = Main.chcc[main.playerNo];
            player.transform.position = spot;
            Engine.Run(0.1f);
            return player;
        }

        // Lets go of what the player holds and takes up the item lying at x in the row by the start.
        static void TakeUp(Character player, float x)
        {
            Press("X");
            player.transform.position = new Vector3(x, 0f, -8f);
            Engine.Run(0.2f);
            Press("A");
        }

        static void Press(string button, float then = 0.1f)
        {
            Input.Press(button);
            Engine.Step(0.02f);
            Engine.Run(then);
        }

        // J17: A at the skis puts them on (SPEED in the status); the stick skis to the ski lift's foot, where A carries the
        // skier up to its top; there the skier stands on the hilltop and skis on; A takes the skis off.
        [Fact]
        public void AOnSkisRidesTheSkiLiftToTheTop()
        {
            var player = PlayerAt(new Vector3(80.6f, 0f, -44f));
            Transform ski = GameObject.Find("/Ski").transform;
            Press("A", 1f);
            Assert.True(player.isSki);
            Assert.Same(ski, player.transform.parent);
            Assert.Contains("SPEED", GameObject.Find("/Canvas/Game/StatusText2").GetComponent<Text>().text);
            Ski(0.1f, 2f);
            Press("A", 20f);
            Assert.InRange(ski.position.z, -80f, -79f);   // the top, where the skis are let go to glide on
            Assert.InRange(ski.position.y, 29.9f, 30f);
            Assert.False(player.freeze);
            Ski(0.3f, 3f);
            Assert.True(ski.position.z > -75f);
            Assert.InRange(ski.position.y, 29.9f, 30f);
            Press("A");
            Assert.False(player.isSki);
            Assert.Null(player.transform.parent);
            Assert.Empty(Engine.Exceptions);
        }

        // Pushes the stick ahead for a while, then lets the skis glide.
        static void Ski(float push, float glide)
        {
            Input.SetAxis("Vertical", 1f);
            Engine.Run(push);
            Input.SetAxis("Vertical", 0f);
            Engine.Run(glide);
        }

        // J18: X lets the Bat go beside the player, who stays on the ground, and A takes it up again. A on an apple takes
        // it up and eats it: hunger falls by 50 and the apple is gone. A at a vending machine buys: 120 less money and the
        // product comes out; A takes it up, B drinks it there, and A buys again.
        [Fact]
        public void AEatsAnAppleAndBuysAtTheVendingMachine()
        {
            var player = PlayerAt(new Vector3(5f, 0f, -8.5f));
            Press("A");
            Press("X", 1f);
            Assert.Equal(0f, player.transform.position.y);
            Press("A");
            Assert.Equal("Bat", player.holdItem.name);
            player.hungry = 80f;
            TakeUp(player, 7f);
            Assert.Equal("Apple", player.holdItem.name);
            Engine.Run(6.5f);
            Assert.Equal(30f, player.hungry, 0);
            Assert.Null(player.holdItem);

            player.transform.position = new Vector3(15f, 0f, -1.5f);
            float money = player.money;
            Press("A", 1f);
            Assert.Equal(money - 120f, player.money);
            Press("A");
            Assert.Equal("Cola", player.holdItem.name);
            Press("B", 6.5f);
            Assert.Equal(0f, player.hungry, 0);
            Assert.Null(player.holdItem);
            Press("A");
            Assert.Equal(money - 240f, player.money);
            Assert.Empty(Engine.Exceptions);
        }

        // J19: the pistol taken up with A fires with B: the student in front loses HP. The syringe and the knife on a
        // student within 1 m: sleep after the injection, a stab after 3.2 s, seen by the students in view (J29).
        [Fact]
        public void TheGunShootsTheSyringePutsToSleepAndTheKnifeStabs()
        {
            var player = PlayerAt(new Vector3(2f, 0f, -8f));
            var two = Main.chcc.Where(c => c.no != player.no && c.type == 0).Take(2).ToArray();
            Press("A");
            Assert.Equal(30, player.reload);
            two[0].transform.position = new Vector3(2f, 0f, -4f);
            two[0].freeze = true;
            Engine.Run(0.2f);
            Press("B", 0.5f);
            Assert.True(two[0].hp < 100f);
            Assert.Equal(29, player.reload);

            TakeUp(player, 4f);
            Assert.Equal("Syringe", player.holdItem.name);
            two[1].transform.position = player.transform.position + player.transform.forward * 0.8f;
            Press("B", 1.7f);
            Assert.Equal("I injected sleeping drug", player.fukidasi.text);
            Engine.Run(5f);
            Assert.True(two[1].sleep);

            TakeUp(player, 3f);
            Assert.Equal("Knife", player.holdItem.name);
            two[1].transform.position = player.transform.position + player.transform.forward * 0.8f;
            float hp = two[1].hp;
            Press("B", 3.1f);
            string seen = "Oh god!\nI'm gonna go\ntell the teachers";
            // Those listed after the player who knew of nothing before the stab see it too.
            var unaware = Main.chcc.Where(c => c.no > player.no && c.murderNo < 0 && c.fukidasi && c.fukidasi.text != seen).ToArray();
            var said = Game.Run(0.4f, () => false, unaware);
            Assert.True(two[1].hp < hp);
            Assert.Contains(seen, said);
            Assert.Empty(Engine.Exceptions);
        }

        // J19: B with the Bat swings at the boy in front: he loses HP (its point text) and, set on capturing the player,
        // hits back from 1 m: the player loses HP.
        [Fact]
        public void ASwingOfTheBatHurtsTheBoyInFrontWhoHitsBack()
        {
            var player = PlayerAt(new Vector3(5f, 0f, -8.5f));
            Press("A");
            Assert.Equal("Bat", player.holdItem.name);
            var boy = Main.chcc.First(c => c.no != player.no && c.type == 0 && c.sex == 1);
            boy.transform.position = player.transform.position + player.transform.forward * 0.8f;
            Engine.Run(0.1f);
            Press("B");
            Assert.Equal(61f, boy.hp, 1);
            Assert.Contains(Engine.Objects, o => o.GetComponent<TextMesh>() is TextMesh t && t.text == "-39hp");
            Assert.Equal(4, boy.state);
            Game.Run(10f, () => player.hp < 100f);
            Assert.True(player.hp < 100f);
            Assert.Empty(Engine.Exceptions);
        }

        // J20: a body lies where it fell; A by it drags it along after the walking player, X throws it a few metres; the
        // shovel digs the sand spot in five B presses and five more fill it, burying the body lying there.
        [Fact]
        public void ABodyIsDraggedAndThrownAndTheShovelBuriesOne()
        {
            var player = PlayerAt(new Vector3(-5f, 0f, -12f));
            var two = Main.chcc.Where(c => c.no != player.no && c.type == 0).Take(2).ToArray();
            Vector3 fell = player.transform.position + Vector3.right;
            two[0].transform.position = fell;
            two[0].kill(Vector3.forward, 1f, 0f);
            Engine.Run(4f);
            Assert.True(Vector3.Distance(fell, two[0].transform.position) < 0.5f);
            Press("A");
            Assert.Equal(two[0].no, player.isDrag);
            Input.SetAxis("Vertical", 1f);
            Engine.Run(2f);
            Input.SetAxis("Vertical", 0f);
            Vector3 gap = two[0].transform.position - player.transform.position;
            Assert.True(player.transform.position.z > -8f && new Vector3(gap.x, 0f, gap.z).magnitude < 2f);
            Vector3 dragged = two[0].transform.position;
            Press("X", 2f);
            Assert.Equal(-1, player.isDrag);
            Assert.InRange(Vector3.Distance(dragged, two[0].transform.position), 1.5f, 5f);

            TakeUp(player, 6f);
            Assert.Equal("Shovel", player.holdItem.name);
            player.transform.position = new Vector3(-5f, 0f, -10f);
            two[1].transform.position = new Vector3(-4f, 0f, -10f);
            two[1].kill(Vector3.forward, 1f, 0f);
            Engine.Run(0.2f);
            var sand = GameObject.Find("/Park/Sand").GetComponent<Suna>();
            for (int i = 0; i < 5; i++) Press("B", 1.1f);
            Assert.True(sand.flag);
            for (int i = 0; i < 5; i++) Press("B", 1.1f);
            Assert.False(sand.flag);
            Assert.True(two[1].isExit);
            Assert.Empty(Engine.Exceptions);
        }

        // J33: the fireworks taken up with A and dropped with X go off 5 s later: bursts, and the onlookers say
        // "Tamaya!" and wait until the show is over.
        [Fact]
        public void FireworksTakenUpAndDroppedGiveAShowThatOnlookersWatch()
        {
            var player = PlayerAt(new Vector3(9f, 0f, -8f));
            Press("A");
            Assert.Equal("FireWorks", player.holdItem.name);
            Press("X", 5.5f);
            Assert.Contains(Engine.Objects, o => o.name.StartsWith("Eff_FireWorks_"));
            var near = Main.chcc.Where(c => c.no != player.no && c.type < 50 && !c.isExit && !c.isDead
                && Vector3.Distance(c.transform.position, player.transform.position) < 10f).ToList();
            Assert.NotEmpty(near);
            Assert.All(near, c => Assert.True(c.wait && c.fukidasi.text == "Tamaya!"));
            Engine.Run(16f);
            Assert.All(near, c => Assert.False(c.wait));
            Assert.Empty(Engine.Exceptions);
        }

        // J29: with the look saved as a boy's (Main.Start reads the settings), the player walks into the girls' toilet
        // with the nurse following: seeing him there, she arrests him for intrusion.
        [Fact]
        public void ABoyInTheGirlsToiletIsArrestedByTheNurseWhoFollowedHim()
        {
            Game.Start();       // the test run's save folder
            SaveData.SetClass("env1", new Main.envData { sex = 1 });
            try
            {
                var player = PlayerAt(new Vector3(47f, 0f, 1f));
                var nurse = Main.chcc.First(c => c.type == 4);
                nurse.transform.position = new Vector3(45f, 0f, 1f);
                Engine.Run(0.1f);
                GameObject.Find("/Canvas/Command/FollowMe").GetComponent<Button>().onClick.Invoke();
                Input.SetAxis("Horizontal", 0.5f);
                try { Engine.Run(4.5f); }
                finally { Input.SetAxis("Horizontal", 0f); }
                Assert.True(player.inWomensToilet && nurse.inWomensToilet);
                Game.Run(20f, () => Main.isGameOver);
                Assert.True(Main.isGameOver);
                Assert.Equal(2, player.captureReason);      // intrusion
                Assert.Empty(Engine.Exceptions);
            }
            finally
            {
                SaveData.SetClass("env1", new Main.envData());
                Main.isGameOver = false;
            }
        }

        // J29: a girl at her locker who sees a boy come where the girls change cries out and runs from him, then goes on.
        [Fact]
        public void AGirlAtHerLockerRunsFromABoyWhoComesInAndGoesOn()
        {
            Game.Start();
            SaveData.SetClass("env1", new Main.envData { sex = 1 });
            try
            {
                Vector3 locker = GameObject.Find("/SCHOOL_ALL/lockers/locker1").transform.position;
                var player = PlayerAt(locker + new Vector3(0f, 0f, -0.1f));
                var girl = Main.chcc[0];
                girl.transform.position = locker + new Vector3(0f, 0f, 1.1f);
                girl.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                Assert.Contains("Get out!", Game.Run(2f, () => girl.state == 2, girl));
                Assert.Equal(player.no, girl.targetNo);
                Game.Run(120f, () => girl.state != 2);
                Assert.NotEqual(2, girl.state);
                Assert.Empty(Engine.Exceptions);
            }
            finally
            {
                SaveData.SetClass("env1", new Main.envData());
            }
        }

        // J37: A at the claw crane starts a play: the claw goes to the toy, takes it up and carries it home.
        [Fact]
        public void AAtTheClawCraneCatchesTheToy()
        {
            var player = PlayerAt(new Vector3(70f, 0f, -8.5f));
            var crane = GameObject.Find("/Arcade/toycraw").GetComponentInChildren<CrawTrigger>();
            var toy = GameObject.Find("/Arcade/toycraw/Toy");
            Press("A");
            Assert.Equal(1f, crane.crawState);
            Engine.Run(60f);
            Assert.Equal(0f, crane.crawState);
            Assert.Equal("Untagged", toy.tag);
            Assert.InRange(toy.transform.position.x, 70.35f, 70.45f);   // the claw's home, 0.4 across the machine
            Assert.Empty(Engine.Exceptions);
        }
    }
}
