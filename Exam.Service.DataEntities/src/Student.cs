/*
 * Holds a student's key, three name parts and faculty number; the service can look a student up by
 * either the key or the faculty number.
 */
using System;
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class Student
    {
        [DataMember]
        public Guid Key { get; set; }
        [DataMember]
        public String Firstname { get; set; }
        [DataMember]
        public String Middlename { get; set; }
        [DataMember]
        public String Lastname { get; set; }
        [DataMember]
        public String FacultyNumber { get; set; }
    }
}
