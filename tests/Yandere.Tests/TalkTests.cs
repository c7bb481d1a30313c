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

        // A talk begun by the player's partner without talkNearest (a shopkeeper never starts one).
        void StartTalk(int no)
        {
            main = Game.Start();
            Engine.Run(0.1f);
            player = Main.chcc[2];
            other = Main.chcc[no];
            player.startTalk2(no, string.Empty);
            other.startTalk2(2, string.Empty);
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
            StartTalk(13);   // the leader of club 3
            Click(5);
            Assert.Equal(3, player.clubNo);
            Assert.Equal(3, DataUseful.SaveData.GetClass("env1", main.env1).clubNo);
            player.startTalk2(13, string.Empty);
            Click(5);
            Assert.Equal(0, player.clubNo);
            Assert.Equal(0, DataUseful.SaveData.GetClass("env1", main.env1).clubNo);

            player.startTalk2(20, string.Empty);   // the council's president
            Click(5);
            Assert.Equal(102, player.clubNo);
            Assert.True(player.isArmBand && player.armBand.enabled);
            player.startTalk2(20, string.Empty);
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
                Click(b);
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
            StartTalk(54);
            GameObject tuna = Game.Hold(player, "Tuna");
            int money = player.money, shop = other.money;
            Click(3);
            Engine.Step();
            Assert.Equal(money + 100, player.money);
            Assert.Equal(shop - 100, other.money);
            Assert.True(tuna == null && player.holdItem == null);

            StartTalk(54);
            GameObject shark = Game.Hold(player, "Shark");
            other.money = 10;
            Click(3);
            Assert.Same(shark, player.holdItem);
            Assert.Equal(10, other.money);
        }

        [Fact]
        public void PresentsAreTakenWornOrRefused()
        {
            StartTalk(3);
            GameObject cat = Game.Hold(player, "Cat");
            float before = other.reputation[2];
            Click(3);
            Assert.Null(player.holdItem);
            Assert.Same(other.transform, cat.transform.root);
            Assert.True(other.reputation[2] > before);

            StartTalk(3);
            other.wantAny = 0;
            GameObject food = Game.Hold(player, main.foods[0]);
            before = other.reputation[2];
            Click(3);
            Assert.Same(food, other.holdItem);
            Assert.Equal(-1, other.wantAny);
            Assert.InRange(other.reputation[2] - before, 40f, 100f);

            StartTalk(3);
            GameObject bomb = Game.Hold(player, "TimeBomb");
            Assert.NotNull(bomb.GetComponent<TimeBomb>());
            Click(3);
            Assert.True(bomb.GetComponent<TimeBomb>().trigger);

            StartTalk(3);
            other.reputation[2] = -1f;
            GameObject bear = Game.Hold(player, "Bear");
            Click(3);
            Assert.Same(bear, player.holdItem);
            Assert.Null(other.holdItem);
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
