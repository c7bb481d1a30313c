using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Yandere.Tests
{
    // The doors as a scene holds them: the leaves under a trigger box, and a walker with a kinematic body (as the
    // characters have while they walk) moving in and out.
    public class DoorTests
    {
        static GameObject Walker(string name, Vector3 at)
        {
            var w = new GameObject(name);
            w.AddComponent<CapsuleCollider>();
            w.AddComponent<Rigidbody>().isKinematic = true;
            w.transform.position = at;
            return w;
        }

        static (GameObject root, GameObject left, GameObject right) Leaves(string name)
        {
            var root = new GameObject(name);
            root.AddComponent<BoxCollider>().isTrigger = true;
            var left = new GameObject("doorL");
            left.transform.SetParent(root.transform);
            var right = new GameObject("doorR");
            right.transform.SetParent(root.transform);
            return (root, left, right);
        }

        [Fact]
        public void BasementDoorsSlideOpenWhileSomeoneStaysAndCloseAfterTheyLeave()
        {
            Engine.Reset();
            GameObject left = null, right = null;
            Engine.Load(() =>
            {
                var door = Leaves("BasementDoor");
                left = door.left;
                right = door.right;
                var d = door.root.AddComponent<DoorOpen>();
                d.doorL = left;
                d.doorR = right;
            });
            var walker = Walker("student", new Vector3(0, 0, 5));
            Engine.Run(0.5f);
            Assert.Equal(0f, right.transform.localPosition.x);

            walker.transform.position = Vector3.zero;
            Engine.Run(1.5f);
            Assert.InRange(right.transform.localPosition.x, -0.83f, -0.8f);
            Assert.InRange(left.transform.localPosition.x, 0.8f, 0.83f);

            walker.transform.position = new Vector3(0, 0, 5);
            Engine.Run(0.5f);
            Assert.InRange(right.transform.localPosition.x, -0.6f, -0.5f);
            Engine.Run(1.5f);
            Assert.True(Vector3.zero == right.transform.localPosition);
            Assert.True(Vector3.zero == left.transform.localPosition);
        }

        [Fact]
        public void SwingingDoorOpensForAnyoneButTheCatAndSnapsShutAfterThreeSeconds()
        {
            Engine.Reset();
            GameObject leaf = null;
            Engine.Load(() =>
            {
                var door = Leaves("Door");
                leaf = door.left;
                var d = door.root.AddComponent<DoorOpen2>();
                d.door = leaf;
                d.openAngle = 90;
                d.closeAngle = 0;
            });
            var cat = Walker("cat", Vector3.zero);
            Engine.Run(1f);
            Assert.Equal(0f, leaf.transform.localEulerAngles.y, 2);

            var student = Walker("student", Vector3.zero);
            Engine.Run(1f);
            Assert.InRange(leaf.transform.localEulerAngles.y, 80f, 90f);

            student.transform.position = new Vector3(0, 0, 5);
            Engine.Run(2.5f);
            Assert.InRange(leaf.transform.localEulerAngles.y, 80f, 90f);
            Engine.Run(0.6f);
            Assert.Equal(0f, leaf.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void DoubleDoorTurnsBothLeavesAndClosesThemTogether()
        {
            Engine.Reset();
            GameObject left = null, right = null;
            Engine.Load(() =>
            {
                var door = Leaves("Door2");
                left = door.left;
                right = door.right;
                var d = door.root.AddComponent<DoorOpen3>();
                d.doorL = left;
                d.doorR = right;
                d.openAngle = 100;
                d.closeAngle = 10;
            });
            var student = Walker("student", Vector3.zero);
            Engine.Run(1.5f);
            Assert.InRange(left.transform.localEulerAngles.y, 95f, 100f);
            Assert.InRange(right.transform.localEulerAngles.y, 95f, 100f);

            student.transform.position = new Vector3(0, 0, 5);
            Engine.Run(3.2f);
            Assert.Equal(10f, left.transform.localEulerAngles.y, 2);
            Assert.Equal(10f, right.transform.localEulerAngles.y, 2);
        }
    }
}
