using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Yandere.Tests
{
    // The scene's doors, with the player standing in each one's trigger and then going away.
    public class DoorTests
    {
        static Transform Leaf(string path) { return GameObject.Find(path).transform; }

        // The player steps into the door's trigger and stays for the given time.
        static void Stand(string door, float seconds)
        {
            Main.ch[2].transform.position = GameObject.Find(door).transform.position;
            Engine.Run(seconds);
        }

        [Fact]
        public void BasementDoorsSlideOpenWhileThePlayerStaysAndCloseAfterTheyLeave()
        {
            Game.Start();
            Stand("/School/Basement/Door", 1.5f);
            Assert.InRange(Leaf("/School/Basement/Door/doorR").localPosition.x, -0.83f, -0.8f);
            Assert.InRange(Leaf("/School/Basement/Door/doorL").localPosition.x, 0.8f, 0.83f);

            Main.ch[2].transform.position += new Vector3(10f, 0f, 0f);
            Engine.Run(0.5f);
            Assert.InRange(Leaf("/School/Basement/Door/doorR").localPosition.x, -0.6f, -0.5f);
            Engine.Run(1.5f);
            Assert.Equal(0f, Leaf("/School/Basement/Door/doorR").localPosition.x);
            Assert.Equal(0f, Leaf("/School/Basement/Door/doorL").localPosition.x);
        }

        [Fact]
        public void ASwingingDoorOpensWhileThePlayerStaysAndSnapsShutThreeSecondsAfter()
        {
            Game.Start();
            Stand("/School/Door", 1f);
            Main.ch[2].transform.position += new Vector3(10f, 0f, 0f);
            Engine.Run(2.5f);
            Assert.InRange(Leaf("/School/Door/door").localEulerAngles.y, 80f, 90f);
            Engine.Run(0.6f);
            Assert.Equal(0f, Leaf("/School/Door/door").localEulerAngles.y, 2);
        }

        [Fact]
        public void TheDoubleDoorTurnsBothLeavesAndClosesThemTogether()
        {
            Game.Start();
            Stand("/School/Entrance", 1.5f);
            Assert.InRange(Leaf("/School/Entrance/doorL").localEulerAngles.y, 85f, 90f);
            Assert.InRange(Leaf("/School/Entrance/doorR").localEulerAngles.y, 85f, 90f);

            Main.ch[2].transform.position += new Vector3(0f, 0f, -10f);
            Engine.Run(3.2f);
            Assert.Equal(0f, Leaf("/School/Entrance/doorL").localEulerAngles.y, 2);
            Assert.Equal(0f, Leaf("/School/Entrance/doorR").localEulerAngles.y, 2);
        }
    }
}
