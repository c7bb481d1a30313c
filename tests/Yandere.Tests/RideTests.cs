using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    public class RideTests
    {
        // J17: walked onto the roundabout, the player goes round with it and takes a student nearby along; walking off
        // leaves it and lets the student go, and one waiting nearby on the ground for another reason waits on.
        [Fact]
        public void TheRoundaboutCarriesThePlayerAndPeopleNearbyUntilThePlayerWalksOff()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            Vector3 hub = main.krutil.transform.position;
            player.transform.position = hub + Vector3.right * 4f;
            var student = Main.chcc[0];
            student.transform.position = hub - Vector3.right * 2f;
            Game.WalkTo(player, hub + Vector3.right, 0.3f);
            Engine.Run(0.4f);
            Assert.True(main.inKrutil);
            Assert.Same(main.krutil.transform, player.transform.parent);
            Assert.Same(main.krutil.transform, student.transform.parent);
            Assert.True(student.wait);

            Vector3 before = player.transform.position - hub;
            Engine.Run(1f);
            Vector3 after = player.transform.position - hub;
            Assert.InRange(Vector3.Angle(new Vector3(before.x, 0f, before.z), new Vector3(after.x, 0f, after.z)), 65f, 75f);
            Assert.Equal(before.y, after.y, 2);

            Vector3 off = hub + (player.transform.position - hub).normalized * 4f;
            var waiting = Main.chcc[1];
            waiting.transform.position = off + Vector3.right;
            waiting.wait = true;
            Game.WalkTo(player, off, 0.3f);
            Engine.Run(0.4f);
            Assert.False(main.inKrutil);
            Assert.Null(player.transform.parent);
            Assert.Null(student.transform.parent);
            Assert.False(student.wait);
            Assert.True(waiting.wait);
            Assert.Empty(Engine.Exceptions);
        }

        // J17: walked onto the bus, the player goes where it goes; stepped off onto the ground, it is off the bus.
        [Fact]
        public void ThePlayerStandingOnTheBusGoesWithItUntilItStepsOff()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            Transform bus = GameObject.Find("/Town/bus").transform;
            player.transform.position = bus.position + Vector3.right * 3f;
            Game.WalkTo(player, bus.position, 0.3f);
            Engine.Step();
            Assert.True(player.isBus);
            Assert.Same(bus, player.transform.parent);
            bus.position += Vector3.forward * 5f;
            Assert.True(Vector3.Distance(bus.position + Vector3.up * 0.3f, player.transform.position) < 0.3f);

            Game.WalkTo(player, bus.position + Vector3.right * 3f, 0.3f);
            Assert.False(player.isBus);
            Assert.Null(player.transform.parent);
            Assert.Empty(Engine.Exceptions);
        }

        // Boards the vehicle of that kind as the player does: A beside it.
        static void Board(Character player, int kind)
        {
            player.transform.position = player.mobiles[kind].transform.position + Vector3.right;
            Engine.Step();
            Input.Press("A");
            Engine.Step();
        }

        // J17: on the Jeep the stick drives it ahead up to its cap of 6 and the rider goes with it; with the stick let go
        // it slows by 2 a second; A gets off where it stands.
        [Fact]
        public void TheStickDrivesTheJeepUpToItsCapAndItSlowsWhenLetGo()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            Board(player, 3);
            Vector3 start = player.Mobile.transform.position;
            Input.SetAxis("Vertical", 1f);
            Engine.Run(3.5f);
            Input.SetAxis("Vertical", 0f);
            Assert.Equal(6f, player.speed, 3);
            Assert.InRange(player.Mobile.transform.position.z - start.z, 23.5f, 24.5f);   // 2 × speed a second, speed +2 a second
            Assert.Equal(start.y, player.Mobile.transform.position.y, 3);
            Assert.Equal(player.Mobile.transform.position, player.transform.position);
            Engine.Run(1f);
            Assert.Equal(4f, player.speed, 1);
            Input.Press("A");
            Engine.Step();
            Assert.False(player.isMobile);
            Assert.Null(player.transform.parent);
            Assert.Equal(player.Mobile.transform.position, player.transform.position);
            Assert.Empty(Engine.Exceptions);
        }

        // J17: the yacht is set on the sea (z -210.3) and driven east by the stick at twice its speed a second, up to its
        // cap of 5, like the Jeep.
        [Fact]
        public void TheStickDrivesTheYachtOnTheSeaUpToItsCap()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            Board(player, 2);
            Engine.Step();
            Vector3 start = player.Mobile.transform.position;
            Input.SetAxis("Horizontal", 1f);
            Engine.Run(3.5f);
            Input.SetAxis("Horizontal", 0f);
            Assert.Equal(5f, player.speed, 3);
            Assert.Equal(-210.3f, start.z, 1);
            Assert.InRange(player.Mobile.transform.position.x - start.x, 21.5f, 23.5f);   // 2 × speed a second, speed +2 a second
            Assert.Empty(Engine.Exceptions);
        }

        // J17: the helicopter rises while R is held and sinks while L is, down to the ground; boarding arms its gun, B
        // fires and spends bullets, X goes on to rockets and bombs, which spend the magazine.
        [Fact]
        public void TheHelicopterRisesOnRSinksOnLAndFiresByWeaponNo()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            Board(player, 4);
            Assert.Equal((300, 10, 0), (player.reload, player.magazine, player.weaponNo));
            Transform heli = player.Mobile.transform;
            Input.SetButton("R", true);
            Engine.Run(1f);
            Input.SetButton("R", false);
            Assert.Equal(5f, heli.position.y, 1);
            Input.SetButton("L", true);
            Engine.Run(1f);
            float sunk = heli.position.y;
            Engine.Run(1f);
            Input.SetButton("L", false);
            Assert.Equal(1.5f, sunk, 1);
            Assert.Equal(0f, heli.position.y, 2);

            foreach (var button in new[] { "B", "X", "B", "X", "B" })
            {
                Input.Press(button);
                Engine.Step();
            }
            Assert.Equal((299, 8), (player.reload, player.magazine));
            Assert.NotNull(GameObject.Find("TimeBomb"));
            Assert.Empty(Engine.Exceptions);
        }

        // J17: at 7 m the helicopter's rocket (X, B) flies off ahead and bursts far from it, and its bomb (X, B) falls and
        // bursts on the ground; the pilot keeps all HP.
        [Fact]
        public void TheHelicoptersRocketAndBombBurstAwayFromThePilot()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            Board(player, 4);
            Input.SetButton("R", true);
            Engine.Run(1.4f);
            Input.SetButton("R", false);
            Vector3 heli = player.Mobile.transform.position;
            Assert.Equal(7f, heli.y, 0);
            foreach (var shot in new[] { "Rocket", "TimeBomb" })
            {
                Input.Press("X");
                Engine.Step();
                Input.Press("B");
                Engine.Step();
                Transform t = GameObject.Find(shot).transform;
                Vector3 at = t.position;
                Game.Run(12f, () => { if (t) at = t.position; return !t; });
                Assert.False(t);
                if (shot == "Rocket") Assert.True(Vector3.Distance(at, heli) > 50f);
                else Assert.True(at.y < 1f && Vector3.Distance(at, heli) > 7f);
            }
            Assert.Equal(100f, player.hp);
            Assert.Empty(Engine.Exceptions);
        }

        // J17: killed on the scooter, the player is put down where it is and off it; the lover riding behind is set
        // down behind it and cries out.
        [Fact]
        public void KilledOnTheScooterThePlayerAndTheLoverBehindAreSetDown()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            var lover = Main.chcc[0];
            Engine.Run(0.5f);
            player.lover = lover.no;
            lover.transform.position = player.mobiles[1].transform.position + Vector3.left;
            Board(player, 1);
            Assert.Same(player.Mobile.transform, lover.transform.parent);
            Assert.True(lover.freeze);

            player.kill(Vector3.forward, 10f, 0f);
            Assert.False(player.isMobile);
            Assert.Null(player.transform.parent);
            Assert.Equal(player.Mobile.transform.position, player.transform.position);
            Assert.Null(lover.transform.parent);
            Assert.Equal(player.Mobile.transform.position - player.Mobile.transform.forward * 1.5f, lover.transform.position);
            Assert.False(lover.freeze);
            Assert.Equal("Oh!\nno!!!", lover.fukidasi.text);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
