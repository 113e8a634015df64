/*
 * Pairs a test key with answers; returned by the service's Try operation.
 */
using System;
using System.Collections.Generic;

namespace Exam.Service.DataEntities
{
    public class TestClass
    {
        public Guid testKey { get; set; }
        public List<QuestionAnswer> answers { get; set; }
    }
}
