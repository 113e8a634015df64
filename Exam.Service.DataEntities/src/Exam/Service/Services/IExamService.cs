/*
 * Declares the WCF service contract through which clients list, save and delete tests and
 * students, fetch a test's questions, and submit answers for scoring. Every method is exposed as a
 * service operation.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Exam.Service.DataEntities;

namespace Exam.Service.Services
{
    [ServiceContract]
    public interface IExamService
    {
        [OperationContract]
        List<Test> GetAllTests();

        [OperationContract]
        List<Test> GetTests(String facultyNumber);

        [OperationContract]
        TestData GetTestData(Guid testKey);

        /// <summary>
        /// Takes a passkey string beside the test key; Test carries a Passkey member of the same
        /// type.
        /// </summary>
        [OperationContract]
        List<Question> GetTestQuestions(Guid testKey, String testPasskey);

        /// <summary>
        /// Saves a test together with its question list in one call; the bool reports the outcome.
        /// </summary>
        [OperationContract]
        bool SaveTest(Test test, List<Question> questions);

        [OperationContract]
        bool DeleteTest(Guid testKey);

        /// <summary>
        /// Answers arrive as QuestionAnswer items keyed by question, and the result comes back as
        /// counts of wrong and correct answers plus a score.
        /// </summary>
        [OperationContract]
        TestResult CalculateTestResult(Guid testKey, String studentFacultyNumber, List<QuestionAnswer> answers);

        [OperationContract]
        List<Student> GetAllStudents();

        [OperationContract]
        Student GetStudent(Guid studentKey);

        [OperationContract]
        Student GetStudentByFacultyNumber(String facultyNumber);

        [OperationContract]
        bool SaveStudent(Student student);

        [OperationContract]
        bool DeleteStudent(Guid studentKey);

        [OperationContract]
        List<StudentTestRuns> GetStudentTestRuns(Guid studentKey);

        [OperationContract]
        TestClass Try();
    }
}
