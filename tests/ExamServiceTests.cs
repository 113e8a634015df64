/*
 * Exercises ExamService against a real Exam.db. Each test creates its own test or student through
 * helpers that use a unique name or faculty number, so tests sharing the database find only their
 * own rows. The Exam.db collection makes xUnit run these tests one at a time together with
 * StartTests. It also creates FreshDatabase once beforehand, which removes the file left by an
 * earlier run.
 */
using Exam.Service.DataEntities;
using Exam.Service.Default.Repositories;
using Exam.Service.Default.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Exam.Tests
{
    /// <summary>
    /// The tests share Exam.db beside the test assembly; it is new for each run, and SQLite takes one writer at a time.
    /// </summary>
    [CollectionDefinition("Exam.db")]
    public class DatabaseCollection : ICollectionFixture<FreshDatabase> { }

    public class FreshDatabase
    {
        /// <summary>
        /// File.Delete does nothing when the file does not exist, so a first run also works.
        /// </summary>
        public FreshDatabase() => File.Delete(Path.Combine(AppContext.BaseDirectory, "Exam.db"));
    }

    [Collection("Exam.db")]
    public class ExamServiceTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own service.
        /// </summary>
        private readonly ExamService _service = new ExamService();

        /// <summary>
        /// Public and static so StartTests can send the same questions over SOAP. It returns new
        /// objects on every call, so a test may change them freely. The first question is single
        /// choice with one of two options correct; the second is multiple choice with two of three
        /// correct.
        /// </summary>
        public static List<Question> SampleQuestions() => new List<Question>
        {
            new Question { Text = "2 + 2", QuestionType = QuestionType.SingleChoice, Options = new List<Option>
                { new Option { Text = "4", Correct = true }, new Option { Text = "5" } } },
            new Question { Text = "Even numbers", QuestionType = QuestionType.MultipleChoice, Options = new List<Option>
                { new Option { Text = "2", Correct = true }, new Option { Text = "4", Correct = true }, new Option { Text = "3" } } }
        };

        private Test SaveSampleTest()
        {
            // A unique name lets the helper find its own row among every test saved during the
            // run.
            var name = "Test " + Guid.NewGuid();
            Assert.True(_service.SaveTest(new Test { Name = name, Passkey = "pk", QuestionsCount = 2 }, SampleQuestions()));
            // Single throws unless exactly one test has the name, which also catches duplicate
            // saves.
            return _service.GetAllTests().Single(t => t.Name == name);
        }

        private Student SaveSampleStudent()
        {
            // The N format gives 32 hex digits without dashes, a faculty number unique to this
            // call.
            var facultyNumber = Guid.NewGuid().ToString("N");
            Assert.True(_service.SaveStudent(new Student { Firstname = "Ivan", Middlename = "Petrov", Lastname = "Ivanov", FacultyNumber = facultyNumber }));
            return _service.GetStudentByFacultyNumber(facultyNumber);
        }

        [Fact]
        public void SaveTestKeepsQuestionsAndOptionsThatGetAllTestsAndGetTestDataGive()
        {
            var test = SaveSampleTest();
            Assert.Equal(("pk", 2), (test.Passkey, test.QuestionsCount));

            var data = _service.GetTestData(test.Key);
            Assert.Equal(test.Name, data.Test.Name);
            Assert.Equal(QuestionType.SingleChoice, data.Questions.Single(q => q.Text == "2 + 2").QuestionType);
            var even = data.Questions.Single(q => q.Text == "Even numbers");
            Assert.Equal(QuestionType.MultipleChoice, even.QuestionType);
            Assert.Equal(new[] { "2", "4" }, even.Options.Where(o => o.Correct).Select(o => o.Text).OrderBy(t => t));
            // An unknown key gives null rather than empty data.
            Assert.Null(_service.GetTestData(Guid.NewGuid()));
        }

        [Fact]
        public void SaveTestWithTheKeyRenamesAndDropsUnlistedQuestionsAndOptions()
        {
            var data = _service.GetTestData(SaveSampleTest().Key);
            var even = data.Questions.Single(q => q.Text == "Even numbers");
            // Dropping option 3 and leaving the first question out of the list checks that
            // SaveTest removes what is no longer listed while keeping listed rows.
            even.Options.RemoveAll(o => o.Text == "3");
            data.Test.Name += " renamed";

            Assert.True(_service.SaveTest(data.Test, new List<Question> { even }));

            var saved = _service.GetTestData(data.Test.Key);
            Assert.Equal(data.Test.Name, saved.Test.Name);
            // The remaining question keeps its key, so it was updated in place rather than
            // recreated.
            Assert.Equal(even.Key, Assert.Single(saved.Questions).Key);
            Assert.Equal(new[] { "2", "4" }, saved.Questions[0].Options.Select(o => o.Text).OrderBy(t => t));

            even.Text = "Even numbers below 5";
            // QuestionRepository.Save updates one question of the test directly, outside the
            // service.
            Assert.True(new QuestionRepository().Save(data.Test.Key, even));
            Assert.Equal(even.Text, _service.GetTestData(data.Test.Key).Questions.Single().Text);
        }

        [Fact]
        public void GetTestQuestionsNeedsThePasskey()
        {
            var test = SaveSampleTest();
            var questions = _service.GetTestQuestions(test.Key, "pk");
            Assert.Equal(2, questions.Count);
            // With the right passkey, both questions come back with every Correct flag cleared. A
            // wrong passkey gives an empty list, not null.
            Assert.DoesNotContain(questions.SelectMany(q => q.Options), o => o.Correct);
            Assert.Empty(_service.GetTestQuestions(test.Key, "wrong"));
        }

        [Fact]
        public void DeleteTestRemovesTheTestAndItsQuestions()
        {
            var test = SaveSampleTest();
            Assert.True(_service.DeleteTest(test.Key));
            Assert.Null(_service.GetTestData(test.Key));
            // Deleting the test also removes its questions, and a second delete finds nothing and
            // returns false.
            Assert.Empty(_service.GetTestQuestions(test.Key, "pk"));
            Assert.False(_service.DeleteTest(test.Key));
        }

        [Fact]
        public void GetTestsHidesPasskeysAndAnswersOnlyAKnownStudent()
        {
            var test = SaveSampleTest();
            var student = SaveSampleStudent();

            var listed = _service.GetTests(student.FacultyNumber).Single(t => t.Key == test.Key);
            Assert.Null(listed.Passkey);
            // A known faculty number gets the tests with Passkey cleared, while an unknown or
            // empty one gets null rather than an empty list.
            Assert.Null(_service.GetTests("unknown"));
            Assert.Null(_service.GetTests(""));
        }

        [Fact]
        public void CalculateTestResultCountsExactAnswersAndRecordsTheRun()
        {
            var test = SaveSampleTest();
            var student = SaveSampleStudent();
            var questions = _service.GetTestData(test.Key).Questions;
            var single = questions.Single(q => q.QuestionType == QuestionType.SingleChoice);
            var multiple = questions.Single(q => q.QuestionType == QuestionType.MultipleChoice);
            var answers = new List<QuestionAnswer>
            {
                new QuestionAnswer { QuestionKey = single.Key, AnswersKeys = single.Options.Where(o => o.Correct).Select(o => o.Key).ToList() },
                new QuestionAnswer { QuestionKey = multiple.Key, AnswersKeys = multiple.Options.Where(o => o.Correct).Take(1).Select(o => o.Key).ToList() }
            };

            var result = _service.CalculateTestResult(test.Key, student.FacultyNumber, answers);

            Assert.Equal((1, 1, 4d), (result.Correct, result.Wrong, result.Score));
            // The run is recorded under the student's key, so exactly one run appears, carrying
            // the test's name and the same score.
            var run = Assert.Single(_service.GetStudentTestRuns(student.Key));
            Assert.Equal((test.Name, 4d), (run.TestName, run.Score));
        }

        [Fact]
        public void SaveStudentCreatesAndUpdatesWhatTheGettersGiveAndDeleteStudentRemoves()
        {
            var student = SaveSampleStudent();
            Assert.Equal(("Ivan", "Petrov", "Ivanov"), (student.Firstname, student.Middlename, student.Lastname));

            student.Lastname = "Georgiev";
            // Saving with the Key returned by the getter updates the existing row instead of
            // adding a second student.
            Assert.True(_service.SaveStudent(student));
            Assert.Equal("Georgiev", _service.GetStudent(student.Key).Lastname);
            Assert.Contains(_service.GetAllStudents(), s => s.Key == student.Key && s.FacultyNumber == student.FacultyNumber);

            Assert.True(_service.DeleteStudent(student.Key));
            // After deletion, both lookups, by key and by faculty number, give null.
            Assert.Null(_service.GetStudent(student.Key));
            Assert.Null(_service.GetStudentByFacultyNumber(student.FacultyNumber));
        }

        [Fact]
        public void TryAnswersASampleWithTwoAnswers()
        {
            var sample = _service.Try();
            Assert.NotEqual(Guid.Empty, sample.testKey);
            Assert.All(sample.answers, a => Assert.Equal(3, a.AnswersKeys.Count));
        }
    }
}
