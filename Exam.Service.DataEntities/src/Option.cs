/*
 * Holds one answer choice of a question: its key, display text and whether it counts as correct.
 */
using System;
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class Option
    {
        [DataMember]
        public Guid Key { get; set; }
        [DataMember]
        public String Text { get; set; }
        [DataMember]
        public bool Correct { get; set; }
    }
}
