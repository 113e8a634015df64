/*
 * Links one student to one test by their ids and holds a score, which may be null.
 */
using System;

namespace Exam.Data
{
    public class StudentsTestResult
    {
        public Guid StudentId { get; set; }
        public Guid TestId { get; set; }
        public Nullable<double> Score { get; set; }
        public Guid Id { get; set; }

        public virtual Student Student { get; set; }
        public virtual Test Test { get; set; }
    }

}
