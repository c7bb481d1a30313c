using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // Items and weapons (J18, J19) through the game's own code: what the player takes up with A, and the hits as the
    // code deals them.
    public class ItemTests
    {
        // J18, J19: the player killed with something in hand: game over, and the item falls from the hand.
        [Fact]
        public void ThePlayerKilledDropsWhatItHolds()
        {
            var main = Game.Start();
            Engine.Run(0.5f);
            var p = Main.chcc[main.playerNo];
            var zombie = Main.chcc.First(c => c.type == 50);
            p.transform.position = GameObject.Find("/Items/Bat").transform.position;
            Engine.Run(0.1f);
            Input.Press("A");
            Engine.Step();
            var bat = p.holdItem;
            Assert.Equal("Bat", bat.name);
            p.timer3 = 0f; // as if the first 5 s had passed
            p.getDamage2(zombie.no, "Spine", p.transform.position, Vector3.forward, 1f, 1000f);
            Engine.Run(0.5f);
            Assert.True(p.isDead && Main.isGameOver);
            Assert.Null(p.holdItem);
            Assert.Null(bat.transform.parent);
            Assert.True(bat.GetComponent<Rigidbody>().useGravity && !bat.GetComponent<BoxCollider>().isTrigger);
            Assert.Empty(Engine.Exceptions);
        }

        // J19: a death leaves blood where the body stood; with blood off, no blood.
        [Fact]
        public void ADeathLeavesBloodOnlyWithBloodOn()
        {
            var main = Game.Start();
            Engine.Run(0.5f);
            var two = Main.chcc.Where(c => c.no != main.playerNo && c.type == 0 && !c.isDead).Take(2).ToArray();
            int Blood() => Engine.Objects.Count(o => o.name.StartsWith("Blood("));
            two[0].kill(Vector3.forward, 1f, 0f);
            Engine.Run(0.2f);
            Assert.Equal(2, Blood());
            Main.BloodOk = false;
            two[1].kill(Vector3.forward, 1f, 0f);
            Engine.Run(0.2f);
            Assert.Equal(2, Blood());
            Assert.Empty(Engine.Exceptions);
        }

        // J19: a zombie hit in the head loses it: the head falls as an object of its own, the zombie dies and lies
        // as the headless body.
        [Fact]
        public void AZombieHitInTheHeadLosesItAndDies()
        {
            var main = Game.Start();
            Engine.Run(0.5f);
            var zombie = Main.chcc.First(c => c.type == 50);
            zombie.timer3 = 0f;
            zombie.getDamage2(main.playerNo, "Head", zombie.transform.position, Vector3.forward, 1f, 10f);
            Engine.Run(1f);
            Assert.False(zombie.existHead);
            Assert.True(zombie.isDead);
            Assert.Contains(Engine.Objects, o => o.name == main.zomHead.name && o.transform.parent == null);
            Assert.Contains(zombie.GetComponentsInChildren<Transform>(), t => t.name == "ZomOyaji_nohead");
            Assert.Empty(Engine.Exceptions);
        }
    }
}
