/*
 * One question of a test, linked through TestId and Test, with its answer choices held in Options.
 */
using System;
using System.Collections.Generic;

namespace Exam.Data
{
    public class Question
    {
        /// <summary>
        /// Options starts as an empty set, not null, so choices can be added straight away.
        /// </summary>
        public Question()
        {
            this.Options = new HashSet<Option>();
        }

        public Guid Id { get; set; }
        public string Text { get; set; }
        public string Type { get; set; }
        public Guid TestId { get; set; }
        public DateTime? Created { get; set; }

        public virtual ICollection<Option> Options { get; set; }
        public virtual Test Test { get; set; }
    }


}
