/*
 * Reads, saves and deletes tests, mapping stored test rows to service Test objects. Each method
 * wraps its query in a lambda passed to ExamDataAccess and runs it through DataContext, which
 * supplies the context ctx. Save hands that same ctx and the stored test to a QuestionRepository
 * so the questions are written in one SaveChanges with the test. Delete asks that repository to
 * remove a test's questions before the test itself.
 */
using Exam.Service.DataEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using static Exam.Data.DataService;

namespace Exam.Service.Default.Repositories
{
    public class TestRepository
    {
        private readonly QuestionRepository _questionRepository;

        public TestRepository()
        {
            _questionRepository = new QuestionRepository();
        }

        public List<Test> GetAll()
        {
            // Oldest first by Created; unlike GetTests, this projection includes Passkey.
            var result = new ExamDataAccess<List<Test>>((ctx) =>
            {
                var tests = ctx.Tests
                .OrderBy(test => test.Created)
                .Select(test => new Test()
                {
                    Key = test.Id,
                    Name = test.Name,
                    Passkey = test.Passkey,
                    QuestionsCount = test.QuestionsCount
                })
                .ToList();

                return tests;
            });

            return DataContext(result);
        }

        public Test Get(Guid testKey)
        {
            var result = new ExamDataAccess<Test>((ctx) =>
            {
                var test = ctx.Tests
                    .FirstOrDefault(t => t.Id == testKey);

                // A missing Id gives null, not an exception.
                return test != null ?
                    new Test()
                    {
                        Key = test.Id,
                        Name = test.Name,
                        Passkey = test.Passkey,
                        QuestionsCount = test.QuestionsCount
                    } :
                    null;
            });

            return DataContext(result);
        }

        public List<Test> GetTests(string facultyNumber)
        {
            // Null or empty input returns null without touching the database.
            if (string.IsNullOrEmpty(facultyNumber))
            {
                return null;
            }

            var result = new ExamDataAccess<List<Test>>((ctx) =>
            {
                // Only the input is trimmed, so " 12 " matches a stored "12"; an unknown student
                // also yields null.
                var hasStudent = ctx.Students
                    .FirstOrDefault(s => s.FacultyNumber == facultyNumber.Trim()) != null;

                if (hasStudent)
                {
                    // Passkey is left out of each Test returned here.
                    var tests = ctx.Tests
                   .OrderBy(test => test.Created)
                   .Select(test => new Test()
                   {
                       Key = test.Id,
                       Name = test.Name,
                       QuestionsCount = test.QuestionsCount
                   })
                   .ToList();

                    return tests;
                }
                return null;
            });

            return DataContext(result);
        }

        public bool Save(Test test, List<Question> questions)
        {
            try
            {
                var result = new ExamDataAccess<bool>((ctx) =>
                {
                    // An empty key, or a key with no stored test, creates a row with a new Id; the
                    // incoming Key is not reused.
                    var testData = test.Key != Guid.Empty ?
                        ctx.Tests.FirstOrDefault(t => t.Id == test.Key) :
                        null;

                    if (testData == null)
                    {
                        testData = new Exam.Data.Test()
                        {
                            Id = Guid.NewGuid(),
                        };

                        ctx.Tests.Add(testData);
                    }
                    testData.Name = test.Name;
                    testData.Passkey = test.Passkey;
                    testData.QuestionsCount = test.QuestionsCount;


                    // A null list counts as empty, so the next loop deletes every stored question
                    // of the test.
                    if (questions == null) questions = new List<Question>();

                    // Stored questions whose Id matches no incoming Key are marked Deleted.
                    // Example: stored A and B, incoming B and C: A is deleted, and B and C go to
                    // the question repository.
                    foreach (var question in testData.Questions
                        .Where(q => questions.All(e => e.Key != q.Id)).ToList())
                    {
                        ctx.Entry(question).State = System.Data.Entity.EntityState.Deleted;
                    }

                    foreach (var question in questions)
                    {
                        _questionRepository.Save(question, ctx, testData);
                    }

                    ctx.SaveChanges();

                    return true;
                });

                return DataContext(result);
            }
            catch (Exception e)
            {
                // Any exception becomes false; the error is not passed on.
                return false;
            }
        }

        public bool Delete(Guid key)
        {
            try
            {
                var result = new ExamDataAccess<bool>((ctx) =>
                {
                    var test = key != Guid.Empty ?
                        ctx.Tests.FirstOrDefault(s => s.Id == key) :
                        null;

                    // The test is removed only when it exists and DeleteTestQuestions returns
                    // true; otherwise false comes back and nothing is saved here.
                    if (test != null && _questionRepository.DeleteTestQuestions(key))
                    {
                        ctx.Entry(test).State = System.Data.Entity.EntityState.Deleted;
                        ctx.SaveChanges();

                        return true;
                    }
                    return false;
                });

                return DataContext(result);
            }
            catch (Exception e)
            {
                return false;
            }

        }
    }
}
