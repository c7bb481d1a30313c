/*
 * Drives the command buttons through the running game. Each test builds the scene with Game.Start
 * and places a student of type 0 near the player. It then clicks a button by its path and checks
 * the student's state number, and its distance to the player after some game time. Click runs the
 * button's listeners and then one Engine.Step, so the state is checked after a frame has passed.
 * Every test ends by asserting that the engine recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Yandere.Tests
{
    public class CommandTests
    {
        static void Click(string path) { GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); Engine.Step(); }

        // J22: the command buttons: a student called by "Follow me" walks after the player, "Bye Bye" lets them go,
        // "Call" brings one to where the player stood.
        [Fact]
        public void CommandButtonsMakeNearbyPeopleFollowLeaveAndCome()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            var student = Main.chcc.First(c => c.no != main.playerNo && c.type == 0);
            student.transform.position = player.transform.position + Vector3.back * 2f;

            Click("/Canvas/Command/FollowMe");
            Assert.Equal(20, student.state);
            // The student was 2 m behind, so moving the player 6 m right puts them sqrt(6² + 2²) ≈
            // 6.3 m apart. A distance under 3.5 m after 3 s shows the student walked after the
            // player.
            player.transform.position += Vector3.right * 6f;
            Engine.Run(3f);
            Assert.InRange(Vector3.Distance(student.transform.position, player.transform.position), 0f, 3.5f);   // from 6.3

            Click("/Canvas/Command/ByeBye");
            Assert.Equal(0, student.state);

            // Released and 5 m behind, the student can only come within 4 m in 1 s by answering
            // Call.
            student.transform.position = player.transform.position + Vector3.back * 5f;
            Click("/Canvas/Command/Call");
            Assert.Equal(21, student.state);
            Engine.Run(1f);
            Assert.InRange(Vector3.Distance(student.transform.position, player.transform.position), 0f, 4f);
            Assert.Empty(Engine.Exceptions);
        }

        // J28: a student led into the basement and let go there stays as its prisoner.
        [Fact]
        public void AStudentLedIntoTheBasementAndLetGoThereIsItsPrisoner()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            var student = Main.chcc.First(c => c.no != main.playerNo && c.type == 0);
            player.transform.position = new Vector3(0f, 0f, 60f);
            student.transform.position = new Vector3(0f, 0f, 58f);
            Engine.Step();

            Click("/Canvas/Command/FollowMe");
            // The student starts 2 m behind at z 58 and follows. The player moves on to z 64.8,
            // and the run below waits on student.inBasement for up to 10 s.
            player.transform.position = new Vector3(0f, 0f, 64.8f);
            Game.Run(10f, () => student.inBasement);
            Click("/Canvas/Command/ByeBye");
            Game.Run(2f, () => student.state == 47);
            Assert.Equal(47, student.state);
            Assert.Equal("help me", student.fukidasi.text);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
