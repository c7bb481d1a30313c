using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // Bodies and captures (J29, J30), from the game's start: the nurse heals a body, other staff bury one, the police
    // shoot at and catch a murderer who is not the player, and who captures whom when hit.
    public class NurseTests
    {
        static string Says(Character c) { return c.fukidasi.text; }

        // Kills a student 6 m ahead on the way staff member c walks, away from the zombies, where c will see the body.
        static Character BodyOnTheWayOf(Character c)
        {
            var body = Main.chcc[10];
            c.transform.position = new Vector3(-10f, 0f, 30f);
            Vector3 way = c.goalPos - c.transform.position;
            way.y = 0f;
            body.transform.position = c.transform.position + way.normalized * 6f;
            body.kill(way.normalized, 0f, 0f);
            return body;
        }

        [Fact]
        public void TheNurseWhoFindsABodyHealsIt()
        {
            Game.Start();
            Engine.Run(5.5f);
            var nurse = Main.chcc[Main.nurseNo];
            var body = BodyOnTheWayOf(nurse);
            for (int i = 0; i < 1500 && body.isDead; i++) Engine.Step();

            Assert.False(body.isDead || body.isExit);
            Assert.Contains("alive", Says(body));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AClassTeacherWhoFindsABodyBuriesItAndItLeavesPlay()
        {
            Game.Start();
            Engine.Run(5.5f);
            var teacher = Main.chcc[Main.TeacherStartNo];
            var body = BodyOnTheWayOf(teacher);
            for (int i = 0; i < 1500 && !body.isExit; i++) Engine.Step();

            Assert.True(body.isDead && body.isExit);
            Assert.False(body.skinRender.enabled);
            Assert.Contains("buried", Says(teacher));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ThePoliceShootAStudentWhoHitHerAndCatchHerWithoutGameOver()
        {
            Game.Start();
            Engine.Run(5.5f);
            var sakura = Main.chcc.First(c => c != null && c.type == 45);
            // The scene's zombies are shot down first: each bite sends every chaser back (clearMurderNo).
            foreach (var z in Main.chcc.Where(c => c != null && c.type >= 50).ToList())
                z.getDamage2(sakura.no, "Spine", z.transform.position, Vector3.forward, 10f, 1000f);
            var student = Main.chcc[3];
            sakura.transform.position = new Vector3(-10f, 0f, 30f);
            student.transform.position = new Vector3(-10f, 0f, 42f);
            sakura.getDamage2(student.no, "Spine", sakura.transform.position, Vector3.forward, 1f, 10f);
            for (int i = 0; i < 750 && !student.anim.GetBool("APPREHENDED"); i++) Engine.Step();

            Assert.True(student.hp < 100f);   // the police bullet's hit
            Assert.True(student.anim.GetBool("APPREHENDED") && student.wait);
            Assert.Equal("Sorry", Says(student));
            Assert.Equal("I got you!", Says(sakura));
            Assert.False(Main.isGameOver);
            Assert.Empty(Engine.Exceptions);
        }

        // A student girl hits each in turn: staff, boys and bad girls capture her, Sakura captures her and calls for
        // backup, the crowd and Naoko run, a student girl flees and remembers her.
        [Fact]
        public void WhoCapturesWhomWhenHit()
        {
            Game.Start();
            Engine.Run(5.5f);   // a character takes no hit for its first 5 s
            int attacker = 3;
            void Hit(int no) { Main.chcc[no].getDamage2(attacker, "Spine", Main.ch[no].transform.position, Vector3.forward, 1f, 10f); }
            foreach (int no in new[] { 48, 56, 7, 60, 57, 66, 5, 59 }) Hit(no);

            foreach (int no in new[] { 48, 56, 7, 60, 59 }) Assert.Equal((4, attacker), (Main.chcc[no].state, Main.chcc[no].murderNo));
            foreach (int no in new[] { 57, 66 }) Assert.Equal(2, Main.chcc[no].state);
            Assert.Equal((1, attacker), (Main.chcc[5].state, Main.chcc[5].murderNo));
            Assert.Equal("Sakura(#59):Send reinforcements", Main.chcc[2].gameMessage.text);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
