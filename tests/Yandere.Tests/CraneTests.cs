using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // The scene's claw crane (J37) from the game's start, played with A as the player does.
    public class CraneTests
    {
        // With the toy moved aside, the claw grips it far from its middle: it drops the toy on the way up (state 6),
        // and the toy lies there to be caught again.
        [Fact]
        public void AToyGrippedFarFromTheClawIsDroppedOnTheWayUpAndCanBeCaughtAgain()
        {
            var main = Game.Start();
            var crane = GameObject.Find("/Arcade/toycraw/craw/catcher").GetComponent<CrawTrigger>();
            var toy = GameObject.Find("/Arcade/toycraw/Toy");
            toy.transform.position += Vector3.right * 0.22f;
            Main.chcc[main.playerNo].transform.position = new Vector3(70f, 0f, -8.5f);
            Engine.Run(0.1f);
            Input.Press("A");
            Engine.Step();
            Assert.Equal(1f, crane.crawState);
            Game.Run(45f, () => crane.crawState == 0 || crane.crawState >= 6f);
            Assert.Null(crane.catchToy);
            Assert.Null(toy.transform.parent);
            Assert.Equal("Toy", toy.tag);
            Assert.InRange(toy.transform.position.x, 69.75f, 69.9f);
            Assert.InRange(toy.transform.position.z, -10.35f, -10.25f);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
