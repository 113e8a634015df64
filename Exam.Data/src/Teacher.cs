/*
 * Ties a user, through UserId and User, to the subject they teach.
 */
using System;

namespace Exam.Data
{
    public class Teacher
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public Guid UserId { get; set; }
        
        public virtual User User { get; set; }
    }


}
