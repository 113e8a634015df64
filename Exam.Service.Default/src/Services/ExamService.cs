/*
 * Serves the IExamService operations by handing each call to a repository or to TestResultManager,
 * adding little logic of its own. Each instance builds its own question, test and student
 * repositories and result manager, so none of them is shared between service instances. Only
 * GetTestData combines calls: it loads the test, then its questions.
 */
using Exam.Service.DataEntities;
using Exam.Service.Default.Repositories;
using System;
using System.Collections.Generic;

namespace Exam.Service.Default.Services
{
    public class ExamService :Exam.Service.Services.IExamService
    {
        private readonly QuestionRepository _questionRepository;
        private readonly TestRepository _testRepository;
        private readonly StudentRepository _studentRepository;
        private readonly Framework.TestResultManager _testResultManager;

        public ExamService()
        {
            _questionRepository = new QuestionRepository();
            _testRepository = new TestRepository();
            _studentRepository = new StudentRepository();
            _testResultManager = new Framework.TestResultManager();
        }

        public List<Test> GetAllTests()
        {
            var result = _testRepository.GetAll();
            return result;
        }

        /// <summary>
        /// Null or empty faculty numbers, and unknown students, yield null rather than an empty
        /// list.
        /// </summary>
        public List<Test> GetTests(string facultyNumber)
        {
            var result = _testRepository.GetTests(facultyNumber);
            return result;
        }

        public TestData GetTestData(Guid testKey)
        {
            var test = _testRepository.Get(testKey);

            // Returns null for an unknown test; otherwise the questions are fetched with the
            // test's stored passkey, so the caller need not supply one, unlike GetTestQuestions.
            if (test == null) return null;

            var questions = _questionRepository.Get(test.Key, test.Passkey, true);

            var testData = new TestData
            {
                Test = test,
                Questions = questions
            };

            return testData;
        }

        public List<Question> GetTestQuestions(Guid testKey, string testPasskey)
        {
            // The passkey comes from the caller and goes straight to the repository.
            var questions = _questionRepository.Get(testKey, testPasskey);

            return questions;
        }

        public bool SaveTest(Test test, List<Question> questions)
        {
            // Returns false when the repository catches an exception.
            return _testRepository.Save(test, questions);
        }
        public bool DeleteTest(Guid testKey)
        {
            return _testRepository.Delete(testKey);
        }
       
        public TestResult CalculateTestResult(Guid testKey, string studentFacultyNumber
            , List<QuestionAnswer> answers)
        {
            // Scoring is done entirely by TestResultManager; this method only forwards its result.
            var result = _testResultManager
                .CalculateTestResult(testKey, studentFacultyNumber, answers);
            return result;
        }

        public List<Student> GetAllStudents()
        {
            return _studentRepository.GetAll();
        }
        public Student GetStudent(Guid studentKey)
        {           
            return _studentRepository.Get(studentKey);
        }
        public Student GetStudentByFacultyNumber(string facultyNumber)
        {
            // Looks the student up by faculty number through the string overload of Get.
            return _studentRepository.Get(facultyNumber);
        }
        public bool SaveStudent(Student student)
        {
            return _studentRepository.Save(student);
        }
        public bool DeleteStudent(Guid studentKey)
        {
            return _studentRepository.Delete(studentKey);
        }


        public List<StudentTestRuns> GetStudentTestRuns(Guid studentKey)
        {
            // Runs are read through the result manager, not the student repository.
            return _testResultManager.GetStudentResults(studentKey);
        }

        public TestClass Try() {
            // Builds a sample TestClass with random keys: two answers, each listing three answer
            // keys with Guid.Empty in the middle; nothing is read or stored.
            return new TestClass()
            {
                testKey = Guid.NewGuid(),
                answers = new List<QuestionAnswer>() { 
                    new QuestionAnswer() { 
                         AnswersKeys=new List<Guid>() { Guid.NewGuid(), Guid.Empty, Guid.NewGuid()}
                        ,QuestionKey = Guid.NewGuid()
                    }, new QuestionAnswer() { 
                         AnswersKeys=new List<Guid>() {Guid.NewGuid(), Guid.Empty, Guid.NewGuid() }
                        ,QuestionKey = Guid.NewGuid()
                    }
                }
            };
        }
    }
}
