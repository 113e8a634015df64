/*
 * Describes a test by its key, name and passkey.
 */
using System;
using System.Runtime.Serialization;

namespace Exam.Service.DataEntities
{
    [DataContract]
    public class Test
    {
        [DataMember]
        public Guid Key { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public String Passkey { get; set; }
        /// <summary>
        /// Nullable, so a test may carry no question count at all.
        /// </summary>
        [DataMember]
        public int? QuestionsCount { get; set; }
    }
}
