/*
 * Reads a student's stored test results and grades submitted answers, both through
 * DataService.DataContext with a callback that receives the data context. Grading loads the test
 * and its questions, counts fully correct questions and turns that count into a score from 2 to 6.
 * The score is stored as a new student result only when the faculty number matches a student.
 */
using Exam.Data;
using Exam.Service.DataEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exam.Service.Default.Framework
{
    public class TestResultManager
    {
        public List<StudentTestRuns> GetStudentResults(Guid studentKey)
        {
            try
            {
                return DataService.DataContext(new DataService.ExamDataAccess<List<StudentTestRuns>>(ctx =>
                    {
                        var result = (from studentsTestRun in ctx.StudentsTestResults
                                      where studentsTestRun.StudentId == studentKey
                                      select new StudentTestRuns
                                      {
                                          // A missing stored score is reported as 2, the bottom of
                                          // the grading scale.
                                          Score = studentsTestRun.Score.HasValue ? studentsTestRun.Score.Value : 2,
                                          TestName = studentsTestRun.Test.Name
                                      }).ToList();
                        return result;
                    }));
            }
            catch (Exception)
            {
                // Any failure while querying, including a data access error, yields an empty list,
                // so callers cannot tell it apart from a student with no results.
                return new List<StudentTestRuns>();
            }
        }

        public TestResult CalculateTestResult(Guid testKey, string studentFacultyNumber, List<QuestionAnswer> answers)
        {
            return DataService.DataContext(new DataService.ExamDataAccess<TestResult>(ctx =>
            {
                var test = ctx.Tests.FirstOrDefault(t => t.Id == testKey);
                if (test != null)
                {
                    int correct = 0;
                    var questions = test.Questions.ToList();
                    int totalAnswers = questions.Count;
                    // Two answers with the same QuestionKey make ToDictionary throw; answers for
                    // questions outside this test are ignored.
                    var dictionary = answers.ToDictionary(t => t.QuestionKey, t => t.AnswersKeys);

                    foreach (var question in questions)
                    {
                        if (dictionary.ContainsKey(question.Id) &&
                            dictionary[question.Id] != null)
                        {
                            var answerKeys = dictionary[question.Id];
                            var correctOptionsKeys = question.Options.Where(o => o.Correct).ToList();
                            // A question counts only when the chosen keys match the correct
                            // options exactly: same count and every correct option chosen.
                            if (answerKeys.Count == correctOptionsKeys.Count &&
                                correctOptionsKeys.All(q => answerKeys.Contains(q.Id)))
                            {
                                correct += 1;
                            }
                        }
                    }

                    // Unanswered questions count as wrong. With 10 questions and 7 correct, Score
                    // is 2 + 4/10 * 7 = 4.8.
                    var result = new TestResult
                    {
                        Correct = correct,
                        Wrong = totalAnswers - correct,
                        Score = totalAnswers == 0 ? 2f : 2f + 4f / totalAnswers * correct
                    };


                    var student = ctx.Students.FirstOrDefault(s => s.FacultyNumber == studentFacultyNumber);
                    // An unknown faculty number still returns the grade, but nothing is saved.
                    if (student != null)
                    {
                        var studentRun = new StudentsTestResult()
                        {
                            Id = Guid.NewGuid(),
                            StudentId = student.Id,
                            TestId = testKey,
                            Score = result.Score
                        };

                        ctx.StudentsTestResults.Add(studentRun);
                        ctx.SaveChanges();
                    }

                    return result;
                }

                // Reached only when no test has testKey; unlike GetStudentResults, this method
                // does not catch the exception.
                throw new Exception("Несъществуващ Тест");
            }));
        }
    }
}
