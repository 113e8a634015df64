/*
 * A person's name parts plus the student and teacher records tied to them, so one user may hold
 * either role, both, or several.
 */
using System;
using System.Collections.Generic;

namespace Exam.Data
{
    public class User
    {
        /// <summary>
        /// Both sets start empty, so role records can be added without a null check.
        /// </summary>
        public User()
        {
            this.Students = new HashSet<Student>();
            this.Teachers = new HashSet<Teacher>();
        }

        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string MIddleName { get; set; }
        public string LastName { get; set; }

        public virtual ICollection<Student> Students { get; set; }
        public virtual ICollection<Teacher> Teachers { get; set; }
    }
}
