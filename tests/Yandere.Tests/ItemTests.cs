using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // Items and weapons (J18, J19) through the game's own code. The player has no pick-up, fire, knife or syringe
    // input in the code, so the items are put in a hand as the shop does and the hits come as the code deals them.
    public class ItemTests
    {
        // J18: a student whose hunger reaches 80 eats the food in hand, once: "delicious", 50 less hunger, 30 more
        // HP, and the food is gone.
        [Fact]
        public void AHungryStudentEatsTheFoodInHandOnce()
        {
            var main = Game.Start();
            Engine.Run(0.5f);
            var s = Main.chcc.First(c => c.no != main.playerNo && c.type == 0 && !c.isDead);
            var apple = Game.Hold(s, "foods/Apple");
            s.hungry = 85f;
            s.hp = 50f;
            Engine.Run(1.5f);
            Assert.Equal("delicious", s.fukidasi.text);
            Engine.Run(2f);
            Assert.InRange(s.hungry, 35f, 36f);
            Assert.Equal(80f, s.hp);
            Assert.True(apple == null && s.holdItem == null);
            Assert.Empty(Engine.Exceptions);
        }

        // J18, J19: the player killed with something in hand: game over, and the item falls from the hand.
        [Fact]
        public void ThePlayerKilledDropsWhatItHolds()
        {
            var main = Game.Start();
            Engine.Run(0.5f);
            var p = Main.chcc[main.playerNo];
            var zombie = Main.chcc.First(c => c.type == 50);
            var apple = Game.Hold(p, "foods/Apple");
            p.timer3 = 0f; // as if the first 5 s had passed
            p.getDamage2(zombie.no, "Spine", p.transform.position, Vector3.forward, 1f, 1000f);
            Engine.Run(0.5f);
            Assert.True(p.isDead && Main.isGameOver);
            Assert.Null(p.holdItem);
            Assert.Null(apple.transform.parent);
            Assert.True(apple.GetComponent<Rigidbody>().useGravity && !apple.GetComponent<BoxCollider>().isTrigger);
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
