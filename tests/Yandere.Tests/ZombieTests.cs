using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // Zombies (J31), from the game's start: the police officer fights them with her gun, the bitten player becomes a
    // zombie and the maid's heart turns it back.
    public class ZombieTests
    {
        [Fact]
        public void ThePoliceOfficerShootsAZombieSheSees()
        {
            Game.Start();
            var sakura = Main.chcc.First(c => c != null && c.type == 45);
            for (int i = 0; i < 1000 && Main.chcc.All(c => c == null || c.type < 50 || c.hp >= 100f); i++) Engine.Step();

            Assert.Equal(28, sakura.state);
            Assert.Contains(Main.chcc, c => c != null && c.type >= 50 && c.hp < 100f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void NaokosHeartTurnsTheBittenPlayerBack()
        {
            Game.Start();
            var player = Main.chcc[2];
            var zombie = Main.chcc.First(c => c != null && c.type == 50);
            zombie.transform.position = player.transform.position + Vector3.forward;
            zombie.transform.rotation = Quaternion.LookRotation(Vector3.back);
            for (int i = 0; i < 750 && player.type < 50; i++) Engine.Step();
            Assert.Equal(51, player.type);
            Assert.False(player.isDead || Main.isGameOver);

            // Naoko, the maid, 7 m in front of the new zombie.
            var naoko = Main.chcc[66];
            naoko.transform.position = player.transform.position + player.transform.forward * 7f;
            naoko.transform.rotation = Quaternion.LookRotation(-player.transform.forward);
            for (int i = 0; i < 750 && player.type >= 50; i++) Engine.Step();

            Assert.Equal(0, player.type);
            Assert.Contains("restored", player.gameMessage.text);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
