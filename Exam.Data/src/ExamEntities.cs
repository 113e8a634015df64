/*
 * Opens an Entity Framework 6 context over the SQLite file Exam.db in the program's base
 * directory. The first time a context is built in the process, it runs the embedded schema.sql
 * script against that file. ExamConfiguration registers the SQLite provider factories and services
 * for EF6 and turns off EF's database initializer, so tables come only from that script.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;

namespace Exam.Data
{
    /// <summary>
    /// The database is the SQLite file Exam.db beside the program, standing in for the original's
    /// SQL Server; its tables are created from schema.sql on first use.
    /// </summary>
    public class ExamEntities : DbContext
    {
        /// <summary>
        /// Static, so the script runs once per process rather than once per context. It is set only
        /// after ExecuteSqlCommand returns, so if the script throws, the next context tries again.
        /// The script also runs against an existing Exam.db on every process start, so it has to
        /// cope with tables that already exist.
        /// </summary>
        private static bool _schemaApplied;

        public ExamEntities()
            : base(new SQLiteConnection("Data Source=" + Path.Combine(AppContext.BaseDirectory, "Exam.db") + ";BinaryGUID=False"), true)
        {
            if (!_schemaApplied)
            {
                // If no resource has this name, GetManifestResourceStream returns null and the
                // StreamReader constructor throws, so the context cannot be built.
                using (var schema = new StreamReader(typeof(ExamEntities).Assembly.GetManifestResourceStream("Exam.Data.schema.sql")))
                {
                    Database.ExecuteSqlCommand(schema.ReadToEnd());
                }
                _schemaApplied = true;
            }
        }

        public virtual DbSet<Test> Tests { get; set; }
        public virtual DbSet<Question> Questions { get; set; }
        public virtual DbSet<Option> Options { get; set; }
        public virtual DbSet<Student> Students { get; set; }
        public virtual DbSet<StudentsTestResult> StudentsTestResults { get; set; }
    }

    public class ExamConfiguration : DbConfiguration
    {
        public ExamConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            // A null initializer stops EF from creating or checking the database itself.
            SetDatabaseInitializer<ExamEntities>(null);
        }
    }
}
