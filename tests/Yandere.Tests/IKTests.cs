using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    public class IKTests
    {
        // J38: from the start a student turns its head to the student it looks at.
        [Fact]
        public void StudentsLookAtTheHeadOfTheOneTheyWatch()
        {
            var main = Game.Start();
            Engine.Run(2f);

            var lookers = Main.chcc.Where(c => c.no != main.playerNo && c.lookTarget != -1 && c.anim.lookAtWeight > 0f).ToList();
            Assert.NotEmpty(lookers);
            foreach (var c in lookers)
                Assert.True(Vector3.Distance(Main.chcc[c.lookTarget].playerHead.transform.position + Vector3.up * 0.2f, c.anim.lookAtPosition) < 0.01f);
            Assert.Empty(Engine.Exceptions);
        }

        // In the rain the left hand holds the umbrella's grip.
        [Fact]
        public void InTheRainTheLeftHandHoldsTheUmbrella()
        {
            var main = Game.Start();
            main.whether = 1;
            Engine.Run(0.5f);

            var c = Main.chcc.First(c => c.kasa != null);
            Assert.True(Vector3.Distance(c.kasa.transform.position + Vector3.down * 0.72f - c.transform.forward * 0.2f, c.LeftHandPos) < 0.01f);
            Assert.Empty(Engine.Exceptions);
        }

        // J38: the helicopter's gun marks a student it points at with the crosshair, anything else with crosshair2,
        // each placed where the camera sees the aimed point.
        [Fact]
        public void TheHelicopterGunMarksAStudentWithTheCrosshair()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            player.transform.position = player.mobiles[4].transform.position + Vector3.right;
            Engine.Step();
            Input.Press("A");   // boards
            Engine.Run(0.1f);
            Assert.True(player.crosshair2.enabled && !player.crosshair.enabled);
            Assert.Equal((Vector2)player.mainCamera.WorldToScreenPoint(player.gunTarget.position), (Vector2)player.crosshair2.rectTransform.position);

            var student = Main.chcc.First(c => c.no != main.playerNo && c.type == 0);
            student.wait = true;
            student.transform.position = player.gunfire.position + player.gunfire.forward * 5f - Vector3.up * 0.5f;
            Engine.Run(0.1f);
            Assert.True(player.crosshair.enabled && !player.crosshair2.enabled);
            Assert.True(Vector3.Distance(student.transform.position + Vector3.up * 0.5f, player.gunTarget.position) < 0.5f);
            Assert.Equal((Vector2)player.mainCamera.WorldToScreenPoint(player.gunTarget.position), (Vector2)player.crosshair.rectTransform.position);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
