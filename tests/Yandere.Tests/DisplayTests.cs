/*
 * Checks the display side of characters through two tests, each from a fresh Game.Start: walking
 * the player moves the camera, and a boy's level of detail, renderer and skin quality must follow
 * that distance; killing a boy must replace its animated body with a physics-driven ragdoll
 * parented under it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    public class DisplayTests
    {
        // J38: a student's detail follows its distance from the camera, which follows the walking player.
        [Fact]
        public void StudentsFarFromTheCameraAreHiddenAndNearOnesDrawnInFull()
        {
            var main = Game.Start();
            var player = Main.chcc[main.playerNo];
            var boy = Main.chcc.First(c => c.no != main.playerNo && c.type == 0 && c.sex == 1);
            Engine.Run(0.2f);

            // The flattened direction from the boy to the player; walking along it to 60 units out
            // keeps the player on its side of the boy, so the camera ends up far from him.
            Vector3 away = player.transform.position - boy.transform.position;
            away.y = 0f;
            Game.WalkTo(player, boy.transform.position + away.normalized * 60f, 0.5f);
            Engine.Run(0.1f);
            Assert.Equal(3, boy.useLOD);
            Assert.False(boy.skinRender.enabled);

            Game.WalkTo(player, boy.transform.position, 20f);
            Engine.Run(0.1f);
            Assert.Equal(2, boy.useLOD);
            Assert.True(boy.skinRender.enabled);
            Assert.Equal(SkinQuality.Bone1, boy.skinRender.quality);

            Game.WalkTo(player, boy.transform.position, 3f);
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
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // old animated body was destroyed; Assert.Null would still see the live C# reference.
            Assert.True(animated == null);
            Assert.Equal("m01_h_rag", boy.mecanim.name);
            Assert.Same(boy.transform, boy.mecanim.transform.parent);
            Assert.False(boy.rb.isKinematic);
            Assert.True(boy.skinRender.enabled && boy.skinRender.transform.IsChildOf(boy.mecanim.transform));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
