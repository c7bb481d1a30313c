using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    // The crane as a scene holds it: the moving claw head with the trigger, the hinge and two arms, and a toy on the
    // floor below.
    public class CraneTests
    {
        static CrawTrigger Crane(out GameObject toy, float toyOffsetX)
        {
            CrawTrigger crane = null;
            GameObject t = null;
            Engine.Load(() =>
            {
                var machine = new GameObject("CrawMachine");
                var floor = new GameObject("floor");
                floor.transform.SetParent(machine.transform);
                floor.AddComponent<BoxCollider>().size = new Vector3(2f, 0.1f, 2f);
                floor.transform.localPosition = new Vector3(0f, 0.75f, 0f);
                var head = new GameObject("craw");
                head.transform.SetParent(machine.transform);
                var trigger = head.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 0.2f;
                head.AddComponent<HingeJoint>();
                var right = new GameObject("RightCraw");
                right.transform.SetParent(head.transform);
                var left = new GameObject("LeftCraw");
                left.transform.SetParent(head.transform);
                crane = head.AddComponent<CrawTrigger>();
                crane.craw = head;
                crane.RightCraw = right;
                crane.LeftCraw = left;

                t = new GameObject("bear");
                t.tag = "Toy";
                t.transform.SetParent(machine.transform);
                t.transform.localPosition = new Vector3(-0.4f + toyOffsetX, 0.85f, -0.3f);
                t.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
                t.AddComponent<Rigidbody>();
            });
            toy = t;
            return crane;
        }

        [Fact]
        public void APlayCatchesTheToyAndCarriesItHome()
        {
            Engine.Reset();
            var crane = Crane(out var toy, 0f);
            Engine.Run(0.1f);
            crane.StartCoroutine(crane.ToyCrawMoving());
            Engine.Run(60f);

            Assert.Equal(0f, crane.crawState);
            Assert.Null(toy.transform.parent);
            Assert.Equal("Untagged", toy.tag);
            Assert.InRange(toy.transform.position.x, 0.35f, 0.45f);
            Assert.InRange(toy.transform.position.z, 0.35f, 0.45f);
            Assert.False(toy.GetComponent<BoxCollider>().isTrigger);
            Assert.True(new Vector3(0.4f, 1.4f, 0.4f) == crane.craw.transform.localPosition);
        }

        [Fact]
        public void AToyGrippedFarFromTheClawIsDroppedOnTheWayUpAndCanBeCaughtAgain()
        {
            Engine.Reset();
            var crane = Crane(out var toy, 0.22f);
            Engine.Run(0.1f);
            crane.StartCoroutine(crane.ToyCrawMoving());
            Engine.Run(60f);

            Assert.Null(crane.catchToy);
            Assert.Null(toy.transform.parent);
            Assert.Equal("Toy", toy.tag);
            Assert.InRange(toy.transform.position.x, -0.25f, -0.1f);
            Assert.InRange(toy.transform.position.z, -0.35f, -0.25f);
        }

        [Fact]
        public void NothingIsCaughtWhenNoToyIsUnderTheClaw()
        {
            Engine.Reset();
            var crane = Crane(out var toy, 0.6f);
            Engine.Run(0.1f);
            crane.StartCoroutine(crane.ToyCrawMoving());
            Engine.Run(60f);

            Assert.Equal("Toy", toy.tag);
            Assert.True(new Vector3(0.2f, 0.85f, -0.3f) == toy.transform.position);
        }
    }
}
