using System;

namespace Exam.Data
{
    public class Student
    {
        /// <summary>
        /// The Student row is linked to the User that holds its names through UserId.
        /// </summary>
        public Guid Id { get; set; }
        public string FacultyNumber { get; set; }
        public Guid UserId { get; set; }

        public virtual User User { get; set; }
    }
}
