using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Yandere.Tests
{
    // The talk window (jobs J07 to J15): a character starts a talk with the player, the window opens and its buttons
    // reach Main.talkWindowButtonClick.
    public class TalkTests
    {
        Main main;
        Character player, other;

        // Starts the game with talks to the player on and stands the player in front of character no, who starts the
        // talk (talkNearest) when it next looks round.
        void TalkWith(int no)
        {
            main = Game.Start();
            main.env1.autoTalk = true;
            player = Main.chcc[2];
            other = Main.chcc[no];
            other.timer2 = 0f;
            for (int i = 0; i < 300 && !main.talkWindow.activeSelf; i++)
            {
                player.transform.position = other.transform.position + other.transform.forward * 0.7f;
                Engine.Step();
            }
            Assert.True(main.talkWindow.activeSelf);
        }

        // A new game whose first second has passed.
        void Begin()
        {
            main = Game.Start();
            Engine.Run(1f);
            player = Main.chcc[2];
        }

        static void Press(string button)
        {
            Input.Press(button);
            Engine.Step();
        }

        // The player stands on the scene's object at that path and takes it up with A (at a vending machine A buys).
        void Take(string path)
        {
            player.transform.position = GameObject.Find(path).transform.position;
            Engine.Run(0.1f);
            Press("A");
        }

        // The player stands beside character no, held on the spot, and starts a talk with A.
        void Talk(int no)
        {
            other = Main.chcc[no];
            other.wait = true;
            other.timer2 = 0f;  // as if its first pause after the start (10 to 30 s) were over
            player.transform.position = other.transform.position + Vector3.right * 0.6f;
            Engine.Run(0.4f);
            Press("A");
            Assert.Equal(no, player.talkingNo);
        }

        void Click(int b)
        {
            main.talkWindow.transform.Find("Button" + b).GetComponent<Button>().onClick.Invoke();
        }

        [Fact]
        public void ACharacterStartsATalkWithThePlayerAndAComplimentRaisesItsRegard()
        {
            TalkWith(3);
            Assert.True(player.isCommunicate && other.isCommunicate);
            Assert.Equal(3, player.talkingNo);
            Assert.Equal(2, other.talkingNo);
            Assert.True(main.PanelImage.enabled);

            float before = other.reputation[2];
            Click(1);
            Assert.False(main.talkWindow.activeSelf || main.PanelImage.enabled || player.isCommunicate);
            Assert.InRange(other.reputation[2] - before, 15f, 35f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AnInsultLowersRegardAndHateEndsTheTalkOnBothSides()
        {
            TalkWith(3);
            float before = other.reputation[2];
            Click(2);
            Assert.InRange(before - other.reputation[2], 5f, 15f);

            TalkWith(3);
            Click(8);
            Assert.False(player.isCommunicate || other.isCommunicate);
            Assert.Equal(-1, other.lastCommunicateNo);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AskingForAnEmailWithoutRegardIsRefused()
        {
            TalkWith(3);
            float emotion = player.emotion;
            Click(6);
            Engine.Run(5f);
            Assert.Equal("I’m sorry", other.fukidasi.text);
            Assert.Equal(0, main.env1.email[3]);
            Assert.True(player.emotion <= emotion - 30f + 1f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void JoiningAndQuittingAClubAndTheCouncilAreSaved()
        {
            Begin();
            Talk(13);   // the leader of club 3
            Click(5);
            Assert.Equal(3, player.clubNo);
            Assert.Equal(3, DataUseful.SaveData.GetClass("env1", main.env1).clubNo);
            Begin();    // a talk with the same person waits; the next start has the club back
            Talk(13);
            Click(5);
            Assert.Equal(0, player.clubNo);
            Assert.Equal(0, DataUseful.SaveData.GetClass("env1", main.env1).clubNo);

            Talk(20);   // the council's president
            Click(5);
            Assert.Equal(102, player.clubNo);
            Assert.True(player.isArmBand && player.armBand.enabled);
            Begin();
            Talk(20);
            Click(5);
            Assert.False(player.isArmBand || player.armBand.enabled);
            Assert.Empty(Engine.Exceptions);
        }

        // J12: a kiss (mission 19) and a hug raise the player's emotion and the other's regard; "do you like me?"
        // (mission 18) gets its answer.
        [Fact]
        public void KissHugAndLoveYouPlayOutTheirOutcome()
        {
            foreach (int b in new[] { 4, 12, 7 })
            {
                TalkWith(3);
                float emotion = player.emotion, regard = other.reputation[2];
                var teacher = Main.chcc[48];   // a teacher 3 m off, facing the two, sees a kiss
                teacher.transform.position = other.transform.position + Vector3.forward * 3f;
                teacher.transform.LookAt(other.transform);
                teacher.wait = true;
                var printed = new System.IO.StringWriter();
                var console = System.Console.Out;
                System.Console.SetOut(printed);
                Engine.PrintUi = true;
                Click(b);
                Engine.PrintUi = false;
                System.Console.SetOut(console);
                if (b == 4) Assert.Contains("[3D] npc/characterUI/FukidasiText: What are you up to?", printed.ToString());   // the teacher's balloon
                var said = Game.Run(8f, () => false, player, other);
                if (b == 7) Assert.Contains(said, s => s == "Of Course!" || s == "I’m sorry");
                else Assert.True(player.emotion > emotion && other.reputation[2] > regard);
                Assert.Empty(Engine.Exceptions);
            }
            Assert.True(main.mis1.locked[19] > 0 && main.mis1.locked[18] > 0);
        }

        [Fact]
        public void AShopkeeperBuysAHeldItemOnlyWithMoneyEnough()
        {
            Begin();
            Take("/Items/Bat");
            Talk(54);
            GameObject bat = player.holdItem;
            int money = player.money, shop = other.money;
            Click(3);
            Engine.Step();
            Assert.Equal(money + 50, player.money);
            Assert.Equal(shop - 50, other.money);
            Assert.True(bat == null && player.holdItem == null);

            Begin();
            Take("/Items/Knife");
            Talk(54);
            other.money = 10;
            Click(3);
            Assert.Equal("Knife", player.holdItem.name);
            Assert.Equal(10, other.money);
        }

        [Fact]
        public void PresentsAreTakenWantedOrRefused()
        {
            Begin();
            Take("/Items/Bat");
            Talk(3);
            Click(3);
            Assert.Null(player.holdItem);
            Assert.Equal("Bat", other.holdItem.name);
            Assert.Equal("Thank you!", other.fukidasi.text);

            Begin();
            Take("/SCHOOL_ALL/RESTAURANT/cold");   // buys a Cola
            Take("Cola");
            Talk(3);
            other.wantAny = System.Array.IndexOf(main.foods, "Cola");
            float before = other.reputation[2];
            Click(3);
            Assert.Equal("Cola", other.holdItem.name);
            Assert.Equal(-1, other.wantAny);
            Assert.InRange(other.reputation[2] - before, 40f, 100f);

            Begin();
            Take("/Items/Bat");
            Talk(3);
            other.reputation[2] = -1f;
            Click(3);
            Assert.Equal("Bat", player.holdItem.name);
            Assert.Null(other.holdItem);
            Assert.Equal("Not for me", other.fukidasi.text);
            Assert.False(player.isCommunicate || main.PanelImage.enabled);
            Assert.Empty(Engine.Exceptions);
        }

        // J14, J18: a Cola bought at the vending machine and given to a hungry student: she eats it once, 50 less
        // hunger, 30 more HP, and the Cola is gone.
        [Fact]
        public void AHungryStudentGivenFoodEatsItOnce()
        {
            Begin();
            Take("/SCHOOL_ALL/RESTAURANT/cold");   // buys a Cola
            Take("Cola");
            Talk(3);
            var cola = player.holdItem;
            other.hungry = 85f;
            other.hp = 50f;
            Click(3);
            Assert.Equal("Thank you!", other.fukidasi.text);
            Engine.Run(3.5f);
            Assert.InRange(other.hungry, 35f, 36f);
            Assert.Equal(80f, other.hp);
            Assert.True(cola == null && other.holdItem == null);
            Assert.Empty(Engine.Exceptions);
        }

        // J14, J28: a hair ticket taken up by the start and given as a present sends the student to the hair salon
        // when the talk ends; the hairdresser cuts her hair and takes the ticket.
        [Fact]
        public void AHairTicketGivenAsAPresentGetsTheStudentANewHairstyle()
        {
            Begin();
            var hairdresser = Main.chcc.First(c => c.type == 44);
            Take("/Items/HairTicket");
            var ticket = player.holdItem;
            Talk(9);
            Click(3);
            other.wait = false;
            Assert.Same(ticket, other.holdItem);
            var said = Game.Run(120f, () => other.state != 54 && other.fukidasi.text == "Thanks", hairdresser, other);

            var order = new[] { "Please", "I'll cut hair", "complete!", "Thanks" };
            Assert.Equal(order, said.Where(order.Contains));
            Assert.True(ticket == null);   // spent on the cut, whose style is rolled anew (it may come out the same)
            Assert.Equal(-1, main.barber);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void RockPaperScissorsShowsBothHandsAndTheOutcome()
        {
            string[] hands = { "Rock", "Scissors", "Paper" };
            TalkWith(3);
            Click(9);
            int theirs = System.Array.IndexOf(hands, other.fukidasi.text);
            Assert.True(theirs >= 0);
            Assert.Equal("Rock", player.fukidasi.text);
            Engine.Run(2f);
            Assert.Equal(new[] { "Draw", "I win!", "You win" }[(0 - theirs + 3) % 3], other.fukidasi.text);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
