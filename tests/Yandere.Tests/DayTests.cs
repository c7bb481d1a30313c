using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Yandere.Tests
{
    public class DayTests
    {
        // Runs frames and gathers what the given characters say.
        static List<string> Run(float seconds, params Character[] who) { return Run(seconds, () => false, who); }

        static List<string> Run(float seconds, System.Func<bool> done, params Character[] who) { return Game.Run(seconds, done, who); }

        [Fact]
        public void TheClockSendsEveryoneToSchoolEndsTheLessonsAndSendsThemHome()
        {
            var main = Game.Start();
            Character student = Main.chcc[0], teacher = Main.chcc[Main.TeacherStartNo];
            Run(0.1f);
            Assert.Equal(7, main.state);
            Assert.Equal(7, student.state);
            Assert.Equal(7, teacher.state);
            Assert.Equal(0, Main.chcc[main.playerNo].state);

            // Idle at 8:00, the class teacher and the student go to class; at 8:30 the lesson ends.
            foreach (var c in new[] { student, teacher }) { c.state = 0; c.newGoal(); }
            main.datetime = 8 * 3600;
            Assert.Contains("My class starts soon.", Run(10f, () => student.state == 11 && teacher.state == 11, student, teacher));
            Assert.Equal(11, student.state);
            Assert.Equal(11, teacher.state);
            main.datetime = 8 * 3600 + 30 * 60 - 1;
            Assert.Contains("I'll finish\n my lecture.", Run(0.1f, teacher));
            Assert.Equal(14, main.state);
            Assert.Equal(0, student.state);
            Assert.Equal(0, teacher.state);
            Assert.DoesNotContain(true, Main.startStudy);

            // At night an idle student in outdoor shoes goes home.
            main.datetime = 18 * 3600;
            Run(0.1f);
            Assert.Equal(13, student.state);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AfterTheLastLessonAGameClubMemberGoesToTheClub()
        {
            var main = Game.Start();
            var member = Main.chcc[3];
            Assert.Equal(3, member.clubNo);
            member.state = 0; member.newGoal();
            main.datetime = 14 * 3600;
            Run(10f, () => member.state == 11, member);
            main.datetime = 14 * 3600 + 30 * 60 - 1;
            Run(0.1f);

            Assert.Equal(15, main.state);
            Assert.Equal(23, member.state);
        }

        [Fact]
        public void TwoGirlsTakeTheTwoToiletsAndTheThirdWaits()
        {
            var main = Game.Start();
            var girls = Main.chcc.Where(c => c.type == 0 && c.sex == 0 && c.no != main.playerNo).Take(3).ToArray();
            Vector3 door = GameObject.Find("/School/Toilet/Toilet03").transform.position;
            for (int i = 0; i < 3; i++) { girls[i].transform.position = door + Vector3.right * 0.3f * i; girls[i].urine = 90f; }
            var said = Run(6f, girls);

            Assert.All(girls, g => Assert.Equal(18, g.state));
            var owners = new[] { Main.Toilet01, Main.Toilet02 };
            Assert.All(owners, o => Assert.Contains(girls, g => g.no == o));
            Assert.NotEqual(Main.Toilet01, Main.Toilet02);
            Assert.Contains("I have to pee\nreally bad!", said);
            Assert.Contains("hurry up", said);
        }
    }
}
