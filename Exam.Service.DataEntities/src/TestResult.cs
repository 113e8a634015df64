/*
 * Scoring outcome of a test run: counts of wrong and correct answers plus a score held as a
 * double.
 */
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class TestResult
    {
        [DataMember]
        public int Wrong { get; set; }
        [DataMember]
        public int Correct { get; set; }
        [DataMember]
        public double Score { get; set; }
    }
}
