/*
 * Bundles one test with its questions, the shape that GetTestData returns for a test key.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class TestData
    {
        [DataMember]
        public Test Test { get; set; }
        [DataMember]
        public List<Question> Questions { get; set; }
    }
}
