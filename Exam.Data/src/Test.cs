/*
 * A test with its name, passkey, optional question count and optional owning teacher, plus its
 * questions and its students' results.
 */
using System;
using System.Collections.Generic;

namespace Exam.Data
{
    public class Test
    {
        /// <summary>
        /// Both collections start empty rather than null, so a new test can take questions and
        /// results at once.
        /// </summary>
        public Test()
        {
            this.Questions = new HashSet<Question>();
            this.StudentsTestResults = new HashSet<StudentsTestResult>();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Passkey { get; set; }
        public DateTime? Created { get; set; }
        public Nullable<int> QuestionsCount { get; set; }
        /// <summary>
        /// Nullable, so a test can exist with no owning teacher.
        /// </summary>
        public Nullable<Guid> OwnerId { get; set; }

        public virtual Teacher Owner { get; set; }

        public virtual ICollection<Question> Questions { get; set; }
        public virtual ICollection<StudentsTestResult> StudentsTestResults { get; set; }
    }

}
