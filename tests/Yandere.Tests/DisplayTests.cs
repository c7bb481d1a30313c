using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    public class DisplayTests
    {
        // Walks the player with the left stick (read against the camera, as the game does) towards the student, or away
        // from it, until done.
        static void Walk(Character player, Character student, float towards, System.Func<bool> done)
        {
            for (int i = 0; i < 2000 && !done(); i++)
            {
                Vector3 way = (student.transform.position - player.transform.position) * towards;
                way.y = 0f;
                way = way.normalized;
                Input.SetAxis("Horizontal", Vector3.Dot(way, player.cameraTransform.right));
                Input.SetAxis("Vertical", Vector3.Dot(way, player.cameraTransform.forward));
                Engine.Step();
            }
            Input.SetAxis("Horizontal", 0f);
            Input.SetAxis("Vertical", 0f);
        }

        // J38: a student's detail follows its distance from the camera, which follows the walking player.
        [Fact]
        public void StudentsFarFromTheCameraAreHiddenAndNearOnesDrawnInFull()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            var camera = GameObject.Find("/Main Camera").transform;
            var boy = Main.chcc.First(c => c.no != main.playerNo && c.type == 0 && c.sex == 1);
            System.Func<float> distance = () => Vector3.Distance(camera.position, boy.transform.position);
            Engine.Run(0.2f);

            Walk(player, boy, -1f, () => distance() > 35f);
            Engine.Run(0.1f);
            Assert.Equal(3, boy.useLOD);
            Assert.False(boy.skinRender.enabled);

            Walk(player, boy, 1f, () => distance() < 25f);
            Engine.Run(0.1f);
            Assert.Equal(2, boy.useLOD);
            Assert.True(boy.skinRender.enabled);
            Assert.Equal(SkinQuality.Bone1, boy.skinRender.quality);

            Walk(player, boy, 1f, () => distance() < 8f);
            Engine.Run(0.1f);
            Assert.Equal(1, boy.useLOD);
            Assert.True(boy.skinRender.enabled && boy.anim.enabled);
            Assert.Equal(SkinQuality.Bone2, boy.skinRender.quality);
            Assert.Empty(Engine.Exceptions);
        }

        // A killed student's animated body gives way to its ragdoll, which physics then moves.
        [Fact]
        public void AKilledStudentSwitchesToItsRagdollBody()
        {
            var main = Game.Start();
            var boy = Main.chcc.First(c => c.no != main.playerNo && c.type == 0 && c.sex == 1);
            var animated = boy.mecanim;

            boy.kill(Vector3.forward, 4f, 0f);
            Engine.Run(0.2f);

            Assert.True(boy.isDead);
            Assert.True(animated == null);
            Assert.Equal("m01_h_rag", boy.mecanim.name);
            Assert.Same(boy.transform, boy.mecanim.transform.parent);
            Assert.False(boy.rb.isKinematic);
            Assert.True(boy.skinRender.enabled && boy.skinRender.transform.IsChildOf(boy.mecanim.transform));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
