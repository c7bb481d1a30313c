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

            // Late at night (22:00) one still idle in indoor shoes takes the way home by the shoe lockers.
            Character inside = Main.chcc[1];
            inside.shoes = 1;
            inside.state = 0;
            main.datetime = 22 * 3600;
            Run(0.1f);
            Assert.Equal(8, inside.state);
            Assert.Empty(Engine.Exceptions);
        }

        // J24, J28: one seated at her desk in a far classroom who sets off for the library (state 38) gets up and goes:
        // the animator the distance switched off keeps no seated pose to hold her.
        [Fact]
        public void AStudentSeatedAtHerDeskGetsUpForTheLibrary()
        {
            var main = Game.Start();
            Run(0.1f);
            var student = Main.chcc[9];
            Vector3 desk = Main.studentChair[9].transform.position;
            student.transform.position = desk + Vector3.back;
            student.state = 0; student.newGoal();
            main.datetime = 8 * 3600;
            Run(30f, () => student.isSitdown, student);
            Assert.Equal(11, student.state);
            main.datetime = 8 * 3600 + 30 * 60;     // the lesson is over; she goes to the library from her seat
            student.state = 38; student.newGoal();
            Assert.Contains("I'll go to\nthe library.", Run(20f, student));

            Assert.True(Vector3.Distance(desk, student.transform.position) > 5f);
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

        // J24, J25: at 18:00 the clubs end; a member at her club takes the way home (state 8).
        [Fact]
        public void AtSixTheClubsEndAndTheirMembersSetOffHome()
        {
            var main = Game.Start();
            Run(0.1f);
            var member = Main.chcc[3];
            member.state = 23; member.newGoal();
            main.datetime = 18 * 3600 - 1;
            Run(0.1f);

            Assert.Equal(8, main.state);
            Assert.Equal(8, member.state);
            Assert.Empty(Engine.Exceptions);
        }

        // J26: a boy uses a boys' toilet; once he has left it, it is free for the next one.
        [Fact]
        public void ABoyUsesTheBoysToiletAndLeavesItFree()
        {
            var main = Game.Start();
            var boy = Main.chcc[7];
            boy.transform.position = boy.main2.wayPoints[1].transform.position;
            boy.urine = 90f;
            var said = Run(20f, () => boy.urine < 20f, boy);
            Assert.Contains("I'll go to\n the boys restroom.", said);
            Assert.Contains("good", said);
            Assert.Contains(boy.no, boy.main2.mensToiletsOwn);
            Run(10f, () => !boy.main2.mensToiletsOwn.Contains(boy.no));

            Assert.DoesNotContain(boy.no, boy.main2.mensToiletsOwn);
        }

        // J28: on Monday at 8:35 the school gathers in the gym; the principal opens the all-school meeting.
        [Fact]
        public void OnMondayMorningThePrincipalHoldsTheAllSchoolMeeting()
        {
            var main = Game.Start();
            Run(0.1f);
            Character principal = Main.chcc.First(c => c.type == 3), student = Main.chcc[0];
            principal.transform.position = GameObject.Find("/WayPoint/Gym0").transform.position + Vector3.back;
            foreach (var c in new[] { principal, student }) { c.state = 0; c.newGoal(); }
            main.datetime = 8 * 3600 + 35 * 60 - 1;
            Run(0.1f);
            Assert.Equal(30, principal.state);
            Assert.Equal(30, student.state);
            var said = Run(15f, () => false, Main.chcc[principal.no - 2]);

            Assert.Contains("We will start \n the all school meeting", said);
            Assert.Empty(Engine.Exceptions);
        }

        // J28: on Tuesday at 8:35 an idle girl goes to her locker for the physical measurement, a boy carries on; the
        // girl in the queue calls the nurse, who starts measuring.
        [Fact]
        public void OnTuesdayTheGirlsGoToThePhysicalMeasurement()
        {
            var main = Game.Start();
            Run(0.1f);
            Character girl = Main.chcc[0], boy = Main.chcc[7], nurse = Main.chcc[Main.nurseNo];
            girl.transform.position = GameObject.Find("/SCHOOL_ALL/lockers/locker1").transform.position + Vector3.back;
            foreach (var c in new[] { girl, boy }) { c.state = 0; c.newGoal(); }
            main.day = 1;
            main.datetime = 8 * 3600 + 35 * 60 - 1;
            var said = Run(1f, girl);
            Assert.Equal(31, girl.state);
            Assert.Contains("Phyical Mesurement\nI'll go to my locker", said);
            Assert.Equal(0, boy.state);

            Assert.Contains("Start \nPhisical Mesurement!", Run(90f, () => nurse.fukidasi.text.StartsWith("Start"), nurse));
            Assert.Equal(31, nurse.state);
        }

        // J28: at 12:30 idle students clean round their desks with a deck brush; at 12:55 the cleaning ends.
        [Fact]
        public void AtHalfPastTwelveTheStudentsCleanTillFiveToOne()
        {
            var main = Game.Start();
            Run(0.1f);
            var student = Main.chcc[0];
            student.state = 0; student.newGoal();
            main.datetime = 12 * 3600 + 30 * 60 - 1;
            var said = Run(1f, student);
            Assert.Equal(50, student.state);
            Assert.Contains("Let's clean", said);
            main.datetime = 12 * 3600 + 55 * 60 - 1;
            Run(0.1f);

            Assert.Equal(0, student.state);
        }

        // J25, J28: on Monday at 13:00 idle students in uniform have the tea ceremony class (taikuNo 10); its end
        // at 13:30 sends them to free time.
        [Fact]
        public void OnMondayAtOneTheStudentsHaveTheTeaCeremonyClass()
        {
            var main = Game.Start();
            Run(0.1f);
            var student = Main.chcc[0];
            student.state = 0; student.newGoal();
            main.datetime = 13 * 3600 - 1;
            Run(0.1f);
            Assert.Equal(10, student.taikuNo);
            Assert.Equal(53, student.state);
            main.datetime = 13 * 3600 + 30 * 60 - 1;
            Run(0.1f);

            Assert.Equal(0, student.taikuNo);
            Assert.Equal(0, student.state);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
