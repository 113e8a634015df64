/*
 * A reply to one question: its key and the chosen option keys, held as a list so that
 * multiple-choice answers fit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class QuestionAnswer
    {
        [DataMember]
        public Guid QuestionKey { get; set; }
        [DataMember]
        public List<Guid> AnswersKeys { get; set; }
    }
}
