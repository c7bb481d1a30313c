/*
 * Plays danger scenes from a fresh Game.Start: the player killed or arrested, a kill seen by a
 * witness, and zombie kills. The tests move the player with Game.WalkTo and act with Input.Press.
 * They pass game time with Engine.Step, Engine.Run and Game.Run. Then they read character fields,
 * Main.isGameOver and the action label through Screen. Each test except the zombie one ends by
 * asserting that Engine.Exceptions is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Yandere.Tests
{
    // Danger, bodies, zombies and game over, from the game's start.
    public class DangerTests
    {
        /// <summary>
        /// The death, arrest and game-over messages asserted below are all read from this label's
        /// text.
        /// </summary>
        static string Screen() { return GameObject.Find("/Canvas/Game/ActionText (1)").GetComponent<Text>().text; }

        [Fact]
        public void ADeadPlayerContinuesAfterWatchingTheAd()
        {
            var main = Game.Start();
            Engine.Run(1f);
            var p = Main.chcc[main.playerNo];
            // Kills the player directly, so the test needs no attacker.
            p.kill(p.transform.forward, 0f, 0f);
            Engine.Run(1f);

            Assert.True(p.isDead);
            Assert.Contains("You died", Screen());
            Assert.Contains("(B)Continue by watching Ad", Screen());
            // B picks the offered continue; the player must then be alive and the game not over.
            Input.Press("B");
            Engine.Run(1f);

            Assert.False(p.isDead);
            Assert.False(Main.isGameOver);
            Assert.Empty(Engine.Exceptions);
        }

        // J29, J32: the Bat taken up with A and swung with B 3 m before class 1's teacher at the lesson (facing the
        // player): the teacher arrests the player for the swing, and A (try again) loads the scene anew.
        [Fact]
        public void ATeacherWhoSawASwingArrestsThePlayerAndTryAgainReloadsTheScene()
        {
            var main = Game.Start();
            var p = Main.chcc[main.playerNo];
            // Walks to the Bat's spot, and A picks it up; the step lets the press take effect
            // before walking on.
            Game.WalkTo(p, new Vector3(5f, 0f, -8f), 0.2f);
            Input.Press("A");
            Engine.Step();
            Game.WalkTo(p, new Vector3(-30f, 0f, 37f), 0.2f);
            var t = Main.chcc[Main.TeacherStartNo];
            Transform place = GameObject.Find("/School/ClassRoom/Teacher").transform;
            // Steps until the teacher is within 0.5 m of the classroom's Teacher object. The
            // 10000-step cap ends the loop even if the teacher never gets there.
            for (int i = 0; i < 10000 && Vector3.Distance(t.transform.position, place.position) > 0.5f; i++) Engine.Step();
            Engine.Run(1f);
            Input.Press("B");
            // said collects lines spoken by the characters passed, here only the teacher, until
            // the game is over or 30 s pass.
            var said = Game.Run(30f, () => Main.isGameOver, t);
            Engine.Run(1f);

            Assert.Contains(said, s => s.StartsWith("Stop right there"));
            Assert.True(Main.isGameOver);
            Assert.Equal(3, p.captureReason);
            Assert.Contains("You were Arrested", Screen());
            Input.Press("A");
            Engine.Run(1f);

            // A different Main component at /Main shows that the scene was loaded anew.
            Assert.NotSame(main, GameObject.Find("/Main").GetComponent<Main>());
            Assert.False(Main.isGameOver);
            Assert.DoesNotContain("GAME OVER", Screen());
            Assert.Empty(Engine.Exceptions);
        }

        // J29: the pistol taken up with A and fired with B in front of class 1 at 8:13 kills a classmate: the others run
        // to tell the teachers, a teacher says "Stop right there" and the player is arrested.
        [Fact]
        public void AShotKillInClassIsSeenAndThePlayerArrested()
        {
            var main = Game.Start();
            var p = Main.chcc[main.playerNo];
            Game.WalkTo(p, new Vector3(2f, 0f, -8f), 0.2f);
            Input.Press("A");
            Engine.Step();
            Game.WalkTo(p, new Vector3(-30.5f, 0f, 30.5f), 0.2f);
            Game.WalkTo(p, new Vector3(-30.5f, 0f, 30f), 0.3f);   // a step back: facing the seats of #1 and #5
            while (main.datetime < 8 * 3600 + 13 * 60) Engine.Step();
            // Fires at most 10 times, 0.5 s apart, and stops as soon as any type-0 character is
            // dead.
            for (int i = 0; i < 10 && !Main.chcc.Any(c => c.type == 0 && c.isDead); i++)
            {
                Input.Press("B");
                Engine.Run(0.5f);
            }
            // Listens to everyone but the player, since the warning and the arrest come from other
            // characters.
            var said = Game.Run(60f, () => Main.isGameOver, Main.chcc.Where(c => c != p).ToArray());
            Engine.Run(1f);

            Assert.Contains("Oh god!\nI'm gonna go\ntell the teachers", said);
            Assert.Contains(said, s => s.StartsWith("Stop right there"));
            Assert.True(Main.isGameOver);
            Assert.Contains("You were Arrested", Screen());
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// Picks the first character that is not null, not dead and not exited and that matches
        /// which. The tests use it to choose living characters to hit.
        /// </summary>
        static Character First(System.Func<Character, bool> which)
        {
            return Main.chcc.First(c => c != null && !c.isDead && !c.isExit && which(c));
        }

        [Fact]
        public void AStudentWhoSeesTheMurderGoesToTellATeacher()
        {
            var main = Game.Start();
            Engine.Run(5.5f); // a character takes no hit for its first 5 s
            var p = Main.chcc[main.playerNo];
            var victim = First(c => c.type == 0 && c.no != p.no);
            // The witness must differ from both the player and the victim, or one character would
            // fill two roles.
            var witness = First(c => c.type == 0 && c.no != p.no && c != victim);
            victim.transform.position = p.transform.position + Vector3.right;
            // The witness stands 3 m ahead of the player and is turned to face back along -z
            // toward the player and the victim.
            witness.transform.position = p.transform.position + Vector3.forward * 3f;
            witness.transform.rotation = Quaternion.LookRotation(Vector3.back);
            // A hit of 1000 kills the victim at once, with the player's number as the attacker.
            victim.getDamage2(p.no, "Spine", victim.transform.position, Vector3.right, 10f, 1000f);
            Engine.Run(0.1f);

            Assert.True(victim.isDead);
            Assert.Equal(1, witness.state);
            // The witness records the player's number as the murderer and moves to state 1.
            Assert.Equal(p.no, witness.murderNo);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void OnlyThePlayersZombieKillsAreCounted()
        {
            var main = Game.Start();
            Engine.Run(5.5f);
            var p = Main.chcc[main.playerNo];
            // Characters of type 50 and above are taken as the zombies; the test needs at least
            // two.
            var zombies = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(Main.chcc, c => c != null && c.type >= 50));
            // The first zombie is killed by a character of type 45, not the player, so it must not
            // count toward the player's kills.
            zombies[0].getDamage2(First(c => c.type == 45).no, "Spine", zombies[0].transform.position, Vector3.forward, 10f, 1000f);
            zombies[1].getDamage2(p.no, "Spine", zombies[1].transform.position, Vector3.forward, 10f, 1000f);

            Assert.True(zombies[0].isDead && zombies[1].isDead);
            // Both zombies are dead, yet only the kill made with the player's number is counted,
            // on the player and in env1 alike.
            Assert.Equal(1, p.zombieKillCount);
            Assert.Equal(1, main.env1.zombieKillerCount);
        }
    }
}
