/*
 * One answer choice, tied to its question through QuestionId and the Question reference; Correct
 * marks it as a right answer.
 */
using System;

namespace Exam.Data
{
    public class Option
    {
        public Guid Id { get; set; }
        public string Text { get; set; }
        public bool Correct { get; set; }
        public Guid QuestionId { get; set; }
        public DateTime? Created { get; set; }
        
        public virtual Question Question { get; set; }
    }


}
