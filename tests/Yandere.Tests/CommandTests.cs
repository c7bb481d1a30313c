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
            player.transform.position += Vector3.right * 6f;
            Engine.Run(3f);
            Assert.InRange(Vector3.Distance(student.transform.position, player.transform.position), 0f, 3.5f);   // from 6.3

            Click("/Canvas/Command/ByeBye");
            Assert.Equal(0, student.state);

            student.transform.position = player.transform.position + Vector3.back * 5f;
            Click("/Canvas/Command/Call");
            Assert.Equal(21, student.state);
            Engine.Run(1f);
            Assert.InRange(Vector3.Distance(student.transform.position, player.transform.position), 0f, 4f);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
