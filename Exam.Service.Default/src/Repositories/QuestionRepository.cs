/*
 * Reads and writes the questions of a test, with their answer options, through the ExamDataAccess
 * callback run by DataContext, mapping between stored rows and service Question and Option
 * objects. Reading filters by test id plus passkey or an empty owner id, orders questions and
 * options by creation time, and exposes correct-answer flags only on request. Saving updates or
 * adds a question, deletes stored options absent from the incoming list, then updates or adds each
 * incoming option. Deleting removes every question of a test in one commit.
 */
using Exam.Service.DataEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using static Exam.Data.DataService;

namespace Exam.Service.Default.Repositories
{
    public class QuestionRepository
    {
        public List<Question> Get(Guid testKey, string testPasskey, bool withCorrect = false)
        {
            return DataContext(new ExamDataAccess<List<Question>>(ctx =>
            {
                // AsEnumerable makes the filter, the null-conditional Owner access and the nested
                // projection run in memory rather than as SQL; a null Owner gives null, which
                // never equals Guid.Empty.
                var list = from q in ctx.Questions.AsEnumerable()
                           where q.Test.Id == testKey && (q.Test.Passkey == testPasskey || q.Test.Owner?.Id == Guid.Empty)
                           orderby q.Created
                           select new Question
                           {
                               Key = q.Id,
                               QuestionType = q.Type == "s" ? QuestionType.SingleChoice : QuestionType.MultipleChoice,
                               Text = q.Text,
                               Options = (from o in q.Options
                                          orderby o.Created
                                          select new Option()
                                          {
                                              Key = o.Id,
                                              Text = o.Text,
                                              Correct = withCorrect && o.Correct
                                          })
                                          .ToList()
                           };
                // ToList materializes the query inside the callback, so a plain list is returned.
                return list.ToList();
            }));
        }

        public bool Save(Guid testKey, Question question)
        {
            try
            {
                var dataService = new ExamDataAccess<bool>(ctx =>
                {
                    var dbTest = ctx.Tests.FirstOrDefault(t => t.Id == testKey);
                    if (dbTest == null)
                    {
                        return false;
                    }

                    // The question must already exist and sit in a test with the same passkey, or
                    // the looked-up test must have an empty owner id; otherwise false is returned
                    // with nothing written.
                    var dbQuestion = ctx.Questions.FirstOrDefault(q => q.Id == question.Key && (q.Test.Passkey == dbTest.Passkey || dbTest.OwnerId == Guid.Empty));
                    if (dbQuestion == null)
                    {
                        return false;
                    }
                    Save(question, ctx, dbTest);
                    // One SaveChanges commits the question and all option edits staged by the
                    // inner Save together.
                    ctx.SaveChanges();
                    return true;
                });

                return DataContext(dataService);
            }
            catch (Exception ex)
            {
                // Any exception, including the ArgumentException for a missing question type, is
                // reported as false.
                return false;
            }
        }

        /// <summary>
        /// Only stages changes on ctx; the caller must call SaveChanges.
        /// </summary>
        public void Save(Question question, Data.ExamEntities ctx, Data.Test dbTest)
        {
            Data.Question? dbQuestion = null;
            // An empty key, or a key not found under this test, creates a new row with a fresh id
            // instead of reusing the incoming key.
            if (question.Key != Guid.Empty)
            {
                dbQuestion = ctx.Questions.FirstOrDefault(q => q.Id == question.Key && q.TestId == dbTest.Id);
            }
            if (dbQuestion == null)
            {
                dbQuestion = new Data.Question()
                {
                    Id = Guid.NewGuid()
                };
                ctx.Questions.Add(dbQuestion);
            }

            dbQuestion.Text = question.Text;
            switch (question.QuestionType)
            {
                case QuestionType.SingleChoice:
                    dbQuestion.Type = "s";
                    break;
                case QuestionType.MultipleChoice:
                    dbQuestion.Type = "m";
                    break;
                default:
                    // Thrown after Text is already set on the tracked entity, but before any
                    // option is touched.
                    throw new ArgumentException("Question type is a required field!");

            }
            // A null option list counts as empty, so every stored option is then deleted.
            question.Options ??= new List<Service.DataEntities.Option>();
            // ToList snapshots the options before their states change. Example: stored A, B, C and
            // incoming A, D give B and C deleted, A updated, D added.
            foreach (var dbOption in dbQuestion.Options.Where(o => question.Options.All(e => e.Key != o.Id)).ToList())
            {
                ctx.Entry(dbOption).State = EntityState.Deleted;
            }
            foreach (var option in question.Options)
            {
                SaveOption(ctx, option, dbQuestion);
            }
            // Links a newly created question to the test.
            dbQuestion.TestId = dbTest.Id;
         
        }

        public bool DeleteTestQuestions(Guid testKey)
        {
            try
            {
                var dataService = new ExamDataAccess<bool>(ctx =>
                {
                    // An empty test key returns false without querying.
                    if (testKey != Guid.Empty)
                    {
                        var dbQuestions = ctx.Questions.Where(q => q.TestId == testKey);
                 
                        foreach (var dbQuestion in dbQuestions)
                        {
                            ctx.Entry(dbQuestion).State = EntityState.Deleted;
                        }
                        ctx.SaveChanges();

                        return true;
                    }
                    return false;
                });
                return DataContext(dataService);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private static void SaveOption(Data.ExamEntities ctx, Service.DataEntities.Option option, Data.Question dbQuestion)
        {
            Data.Option? dbOption = null;
            if (option.Key != Guid.Empty)
            {
                // The lookup is limited to this question, so a key from another question yields a
                // new option.
                dbOption = ctx.Options.FirstOrDefault(o => o.Id == option.Key && o.QuestionId == dbQuestion.Id);
            }

            if (dbOption == null)
            {
                dbOption = new Data.Option()
                {
                    Id = Guid.NewGuid()
                };
                ctx.Options.Add(dbOption);
            }

            dbOption.Text = option.Text;
            dbOption.Correct = option.Correct;
            dbOption.QuestionId = dbQuestion.Id;
        }


        /// <summary>
        /// In-place Fisher–Yates shuffle: for three items, n=2 swaps slot 2 with a random index
        /// 0–2, then n=1 swaps slot 1 with index 0–1; lists of zero or one item stay unchanged.
        /// </summary>
        private void ShuffleQuestions(List<Question> list)
        {
            Random rng = new Random();
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                Question value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
