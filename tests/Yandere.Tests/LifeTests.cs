using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // The other characters' day (J25 to J28): clubs, needs, talks between them, places; and going home and back.
    public class LifeTests
    {
        static List<string> Run(float seconds, System.Func<bool> done, params Character[] who) { return Game.Run(seconds, done, who); }

        static void Put(Character c, Vector3 at) { c.transform.position = at; }

        // J25: a karate club boy in class when the last lesson ends changes into his jersey at his locker and goes to
        // the karate club; when the club ends he changes back into his uniform at his own locker.
        [Fact]
        public void AfterTheLastLessonAKarateBoyChangesAtHisLockerAndGoesToTheClub()
        {
            var main = Game.Start();
            Engine.Run(0.5f);   // balloons are bound
            var boy = Main.chcc[14];
            Assert.Equal(4, boy.clubNo);
            Put(boy, GameObject.Find("/SCHOOL_ALL/Menslockers/locker3").transform.position + Vector3.back);
            boy.state = 11;     // in class
            main.datetime = 14 * 3600 + 30 * 60 - 1;
            var said = Run(10f, () => boy.state == 25, boy);

            Assert.Equal(25, boy.state);
            Assert.Equal(2, boy.cosNo);
            Assert.Equal(new[] { "Karate club \nI'll go to my locker", "I changed to jersey" }, said);
            Run(0.1f, () => false);
            Assert.Equal("I'll go to\n the karate club", boy.fukidasi.text);

            Put(boy, GameObject.Find("/SCHOOL_ALL/Menslockers/locker3").transform.position + Vector3.back);
            main.datetime = 18 * 3600 - 1;
            Transform door = GameObject.Find("/SCHOOL_ALL/Menslockers/locker3/door").transform;
            Transform girls = GameObject.Find("/SCHOOL_ALL/lockers/locker15/door").transform;
            bool opened = false, girlsOpened = false;
            said = Run(10f, () =>
            {
                opened |= door.localRotation != Quaternion.identity;
                girlsOpened |= girls.localRotation != Quaternion.identity;
                return opened && boy.state == 8;
            }, boy);
            Assert.True(opened);
            Assert.False(girlsOpened);
            Assert.Equal(new[] { "I'll go to my locker", "I changed to uniform" }, said);
            Assert.Empty(Engine.Exceptions);
        }

        // J26: a hungry student with money for the school shop only (not the cafe) buys food from the clerk.
        [Fact]
        public void AHungryStudentBuysFoodFromTheClerk()
        {
            var main = Game.Start();
            var s = Main.chcc[9];
            var clerk = Main.chcc[Main.shopperNo];
            Put(clerk, GameObject.Find("/School/shopChair").transform.position);
            Put(s, GameObject.Find("/School/shop2").transform.position + Vector3.left * 2f);
            s.money = 140;
            s.hungry = 80f;
            int clerkMoney = clerk.money;
            var said = Run(20f, () => s.holdItem != null, s);

            Assert.Equal(16, s.state);
            Assert.Contains("I need to \nhurry to the store", said);
            Assert.Contains("I’ll take this.", said);
            Assert.Equal(20, s.money);
            Assert.Equal(clerkMoney + 120, clerk.money);
            Assert.True(s.isFoods(s.holdItem) && s.holdItem.transform.parent != null);
            Assert.Empty(Engine.Exceptions);
        }

        // J26: one who cannot hold it any longer wets herself: a puddle, the bladder empty.
        [Fact]
        public void AFullBladderEndsInAnAccident()
        {
            Game.Start();
            var s = Main.chcc[9];
            s.urine = 100f;
            var said = Run(5f, () => s.urine < 1f, s);

            Assert.Contains("I had an accident.", said);
            Assert.True(s.wait);
            Assert.True(s.urine < 1f);
            Assert.Contains(Engine.Objects, o => o.name.StartsWith("Urine"));
        }

        // J27: two students who love each other talk; one confesses, the other accepts, and they are lovers.
        [Fact]
        public void TwoStudentsInLoveTalkAndBecomeLovers()
        {
            Game.Start();
            Character a = Main.chcc[9], b = Main.chcc[10];
            Put(a, new Vector3(-100f, 0f, 100f));
            foreach (var c in new[] { a, b }) { c.state = 0; c.newGoal(); }
            a.reputation[b.no] = b.reputation[a.no] = 150f;
            var said = new List<string>();
            for (int round = 0; round < 6 && a.lover == -1; round++)
            {
                a.timer2 = b.timer2 = 0f;           // both free to talk again, side by side
                Put(b, a.transform.position + Vector3.left * 0.6f);
                said.AddRange(Run(1f, () => a.isCommunicate, a, b));
                Assert.True(a.talkingNo == b.no && b.talkingNo == a.no);
                said.AddRange(Run(7f, () => a.lover != -1, a, b));
                Run(0.1f, () => false);
                a.talkTimer = 0f;                   // the talk is over
                Run(0.1f, () => false);
            }

            Assert.Equal(b.no, a.lover);
            Assert.Equal(a.no, b.lover);
            Assert.Contains("I love you", said);
            Assert.Contains("Of Course!", said);
            Assert.Empty(Engine.Exceptions);
        }

        // J27: a good rumour passes on in a talk: the one who tells it spends some of it, the listener thinks better
        // of its subject and carries it on stronger.
        [Fact]
        public void AGoodRumourGetsAround()
        {
            var main = Game.Start();
            Character a = Main.chcc[9], b = Main.chcc[10];
            Put(a, new Vector3(-100f, 0f, 100f));
            Put(b, a.transform.position + Vector3.left * 0.6f);
            foreach (var c in new[] { a, b }) { c.state = 0; c.newGoal(); c.goodRumorNo = 20; c.goodRumorPower = 40; c.timer2 = 0f; }
            var said = Run(8f, () => a.goodRumorPower != 40, a, b);

            Character teller = a.goodRumorPower == 28 ? a : b, listener = teller == a ? b : a;
            Assert.Contains(said, t => t.EndsWith("\n is kind."));
            Assert.Equal(28, teller.goodRumorPower);
            Assert.Equal(60, listener.goodRumorPower);
            Assert.Equal(20f, listener.reputation[20]);
            Assert.Equal(0f, teller.reputation[20]);
            Assert.EndsWith("good rumor get around(#" + (teller.no + 1) + "->#" + (listener.no + 1) + ")", Main.chcc[main.playerNo].gameMessage.text);
        }

        // J24, J28: at night a student of a one-room flat goes home and lies down in his bed, one who lives in a house
        // leaves the world at its door; at 7:00 both set out for school again.
        [Fact]
        public void AtNightStudentsGoHomeAndInTheMorningTheyComeBack()
        {
            var main = Game.Start();
            Engine.Run(0.1f);   // the clock has started
            Character flat = Main.chcc[7], house = Main.chcc[14];
            var room = GameObject.Find("/OneRooms/OneRoomR7").GetComponent<OneRoom>();
            Put(flat, room.home.transform.position + Vector3.right);
            Put(house, main.myHome[14 - 8].position + main.myHome[14 - 8].forward - main.myHome[14 - 8].right * 3f);
            main.datetime = 23 * 3600;
            foreach (var c in new[] { flat, house }) { c.state = 13; c.newGoal(); }
            Run(10f, () => house.isExit && flat.anim.GetBool("Sleep"));

            Assert.Equal(32, flat.state);
            Assert.True(flat.anim.GetBool("Sleep"));
            Assert.Equal(room.bed.transform.position, flat.transform.position);
            Assert.True(house.isExit);
            Assert.Equal(13, house.state);
            house.state = 19;                       // a need comes up as he gets in: he is home all the same
            Run(0.1f, () => false);
            Assert.True(house.myBag != null);      // the bag waits at home

            main.datetime = 24 * 3600 - 0.1f;       // the day rolls over
            Engine.Step();
            main.datetime = 7 * 3600 - 0.1f;
            Run(0.2f, () => false);
            Assert.Equal(7, main.state);
            Assert.False(house.isExit);
            Assert.Equal(7, house.state);
            Assert.Equal(7, flat.state);
            Vector3 from = house.transform.position;
            Assert.DoesNotContain("My bag \nis gone!", Run(2f, () => false, house));
            Assert.True(Vector3.Distance(from, house.transform.position) > 0.5f);
            Assert.True(house.myBag != null && house.holdItem2 == house.myBag);
            Assert.Empty(Engine.Exceptions);
        }

        // J28: a student who goes to the sea changes into swimwear at the beach and stays on it (z -182 and beyond).
        [Fact]
        public void AStudentGoesToTheBeachAndStaysOnIt()
        {
            Game.Start();
            Engine.Run(0.1f);   // the clock has started
            var s = Main.chcc[9];
            Put(s, s.main2.wayPoints[3].transform.position + Vector3.forward * 3f);
            s.state = 40; s.newGoal();
            var said = Run(15f, () => false, s);

            Assert.Contains("I changed to swimware", said);
            Assert.Equal(40, s.state);
            Assert.True(s.transform.position.z <= -182f);
            Assert.Empty(Engine.Exceptions);
        }

        // J25, J27: a talk that catches two students at their desks as the day's last lesson ends (state 15) does not
        // keep them from their clubs: once it is over, both go on.
        [Fact]
        public void AfterATalkAtTheDaysLastBellBothStudentsGoOnToTheirClubs()
        {
            Game.Start();
            Engine.Run(0.5f);
            Character a = Main.chcc[33], b = Main.chcc[34];
            foreach (var c in new[] { a, b })
            {
                Put(c, GameObject.Find("/Chair (" + c.no + ")").transform.position);
                c.state = 15;
                c.newGoal();
            }
            var said = Run(0.5f, () => false, a);
            b.startTalk(a.no, string.Empty);       // as talkNearest joins two
            a.startTalk2(b.no, string.Empty);
            Run(40f, () => !a.isCommunicate && !b.isCommunicate);
            Run(10f, () => a.state != 15 && b.state != 15);

            Assert.Contains("We've finished at last.", said);
            Assert.Equal(23, a.state);      // the game club
            Assert.Equal(5, b.state);       // to his locker for the karate jersey
            Assert.Empty(Engine.Exceptions);
        }

        // J27: one who is complimented in a talk starts a good rumour about the one who was kind.
        [Fact]
        public void AComplimentInATalkStartsAGoodRumour()
        {
            Game.Start();
            Character a = Main.chcc[9], b = Main.chcc[10];
            Put(a, new Vector3(-100f, 0f, 100f));
            Put(b, a.transform.position + Vector3.left * 0.6f);
            foreach (var c in new[] { a, b }) { c.state = 0; c.newGoal(); c.timer2 = 0f; }
            a.reputation[b.no] = b.reputation[a.no] = 100f;
            Run(10f, () => a.goodRumorNo != -1 || b.goodRumorNo != -1);

            Assert.True(a.goodRumorNo == b.no || b.goodRumorNo == a.no);
            Assert.True(a.goodRumorPower + b.goodRumorPower > 0);
        }
    }
}
