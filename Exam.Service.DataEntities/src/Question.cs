/*
 * Describes a question by its key, text, type and list of options, sent as a WCF data contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class Question
    {
        [DataMember]
        public Guid Key { get; set; }
        [DataMember]
        public String Text { get; set; }
        [DataMember]
        public QuestionType QuestionType { get; set; }
        [DataMember]
        public List<Option> Options { get; set; }
    }
    /// <summary>
    /// Tells whether a question expects one option or several.
    /// </summary>
    public enum QuestionType
    {
        SingleChoice,
        MultipleChoice
    }
}
