using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // The scene's claw crane (J37) from the game's start: one play (ToyCrawMoving) with the scene's toy where the claw
    // goes down, or moved aside, watched to its end or until the claw is back up (state 6).
    public class CraneTests
    {
        static CrawTrigger Play(float toyAside, float until, out GameObject toy)
        {
            Game.Start();
            var crane = GameObject.Find("/Arcade/toycraw/craw/catcher").GetComponent<CrawTrigger>();
            toy = GameObject.Find("/Arcade/toycraw/Toy");
            toy.transform.position += Vector3.right * toyAside;
            Engine.Run(0.1f);
            crane.StartCoroutine(crane.ToyCrawMoving());
            Game.Run(45f, () => crane.crawState == 0 || crane.crawState >= until);
            return crane;
        }

        [Fact]
        public void APlayCatchesTheToyAndCarriesItHome()
        {
            var crane = Play(0f, 9f, out var toy);
            Assert.Equal(0f, crane.crawState);
            Assert.Null(toy.transform.parent);
            Assert.Equal("Untagged", toy.tag);
            Assert.InRange(toy.transform.position.x, 70.35f, 70.45f);   // under the claw's home
            Assert.InRange(toy.transform.position.z, -9.65f, -9.55f);
            Assert.False(toy.GetComponent<SphereCollider>().isTrigger);
            Assert.True(new Vector3(0.4f, 1.4f, 0.4f) == crane.craw.transform.localPosition);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AToyGrippedFarFromTheClawIsDroppedOnTheWayUpAndCanBeCaughtAgain()
        {
            var crane = Play(0.22f, 6f, out var toy);
            Assert.Null(crane.catchToy);
            Assert.Null(toy.transform.parent);
            Assert.Equal("Toy", toy.tag);
            Assert.InRange(toy.transform.position.x, 69.75f, 69.9f);
            Assert.InRange(toy.transform.position.z, -10.35f, -10.25f);
        }
    }
}
