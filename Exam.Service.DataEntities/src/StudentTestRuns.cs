/*
 * One test run of a student: the test's name and the score reached.
 */
using System;
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class StudentTestRuns
    {
        [DataMember]
        public double Score { get; set; }
        [DataMember]
        public String TestName { get; set; }
    }
}
