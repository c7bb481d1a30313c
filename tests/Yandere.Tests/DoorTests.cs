/*
 * Checks the opening and closing of the three kinds of scene door: Door<T> restarts the game and
 * puts the player on the door, frames run, and the player is then moved five units back so the
 * door closes. The assembly attribute runs tests one at a time, which the static player field and
 * the game's static state shared by every test need.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Yandere.Tests
{
    // The scene's doors (J34-J36) from the game's start: the player steps into a door's trigger and away again.
    public class DoorTests
    {
        /// <summary>
        /// Set by each Door call and moved by the test afterwards.
        /// </summary>
        static Transform player;

        static T Door<T>(string path) where T : Component
        {
            var main = Game.Start();
            player = Main.chcc[main.playerNo].transform;
            var door = GameObject.Find(path).GetComponent<T>();
            player.position = door.transform.position;
            return door;
        }

        [Fact]
        public void BasementDoorsSlideOpenWhileSomeoneStaysAndCloseAfterTheyLeave()
        {
            var door = Door<DoorOpen>("/School/Basement/Door");
            Engine.Run(1.5f);
            Assert.InRange(door.doorR.transform.localPosition.x, -0.83f, -0.8f);
            Assert.InRange(door.doorL.transform.localPosition.x, 0.8f, 0.83f);

            player.position += Vector3.back * 5f;
            Engine.Run(0.5f);
            // Half a second after the player left, the right leaf is only partway back, so the
            // sliding close is gradual rather than a snap.
            Assert.InRange(door.doorR.transform.localPosition.x, -0.6f, -0.5f);
            Engine.Run(1.5f);
            Assert.True(Vector3.zero == door.doorR.transform.localPosition && Vector3.zero == door.doorL.transform.localPosition);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SwingingDoorOpensWhileSomeoneStaysAndSnapsShutThreeSecondsAfter()
        {
            var door = Door<DoorOpen2>("/School/Door");
            Engine.Run(1f);
            Assert.InRange(door.door.transform.localEulerAngles.y, 80f, 90f);

            player.position += Vector3.back * 5f;
            Engine.Run(2.5f);
            // Still open 2.5 s after leaving, yet shut by 3.1 s: the close comes in that window,
            // and the last check allows two decimal places.
            Assert.InRange(door.door.transform.localEulerAngles.y, 80f, 90f);
            Engine.Run(0.6f);
            Assert.Equal(0f, door.door.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void DoubleDoorTurnsBothLeavesAndClosesThemTogether()
        {
            var door = Door<DoorOpen3>("/School/Entrance");
            Engine.Run(1.5f);
            Assert.InRange(door.doorL.transform.localEulerAngles.y, 85f, 90f);
            Assert.InRange(door.doorR.transform.localEulerAngles.y, 85f, 90f);

            player.position += Vector3.back * 5f;
            Engine.Run(3.2f);
            Assert.Equal(0f, door.doorL.transform.localEulerAngles.y, 2);
            Assert.Equal(0f, door.doorR.transform.localEulerAngles.y, 2);
        }
    }
}
