/*
 * Reads and writes students by handing a lambda to DataService's ExamDataAccess and returning what
 * DataContext gives back for it. The lambda receives a context and works on Exam.Data rows: a
 * Student plus its User, which holds the names. Those rows are mapped to the service's Student
 * type, keyed by Key. Queries go through ToStudents, while Save and Delete turn any exception into
 * false.
 */
using Exam.Service.DataEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using static Exam.Data.DataService;

namespace Exam.Service.Default.Repositories
{
    public class StudentRepository
    {
        public List<Student> GetAll()
        {
            var result = new ExamDataAccess<List<Student>>((ctx) => ToStudents(ctx.Students));

            return DataContext(result);
        }

        public Student Get(Guid studentKey)
        {
            // FirstOrDefault gives null when no row matches, and callers treat that as not found.
            var result = new ExamDataAccess<Student>((ctx) =>
                ToStudents(ctx.Students.Where(s => s.Id == studentKey)).FirstOrDefault());

            return DataContext(result);
        }

        public Student Get(string facultyNumber)
        {
            var result = new ExamDataAccess<Student>((ctx) =>
                ToStudents(ctx.Students.Where(s => s.FacultyNumber == facultyNumber)).FirstOrDefault());

            return DataContext(result);
        }

        public bool Save(Student student)
        {
            try
            {
                var result = new ExamDataAccess<bool>((ctx) =>
                {
                    // An empty Key means a new student. A non-empty Key that matches no row also
                    // falls through to creating one, with a fresh Id rather than the given Key.
                    var studentData = student.Key != Guid.Empty ?
                        ctx.Students.FirstOrDefault(s => s.Id == student.Key) :
                        null;

                    if (studentData == null)
                    {
                        studentData = new Exam.Data.Student()
                        {
                            Id = Guid.NewGuid(),
                            User = new Exam.Data.User() { Id = Guid.NewGuid() }
                        };

                        ctx.Students.Add(studentData);
                    }
                    studentData.FacultyNumber = student.FacultyNumber;
                    // On an existing row, User must be present here. Otherwise this line throws
                    // and Save returns false.
                    studentData.User.FirstName = student.Firstname;
                    studentData.User.MIddleName = student.Middlename;
                    studentData.User.LastName = student.Lastname;

                    ctx.SaveChanges();

                    return true;
                });

                return DataContext(result);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public bool Delete(Guid key)
        {
            try
            {
                var result = new ExamDataAccess<bool>((ctx) =>
                {
                    var student = key != Guid.Empty ?
                        ctx.Students.FirstOrDefault(s => s.Id == key) :
                        null;

                    if (student != null)
                    {
                        // Only the Student entry is marked deleted; this code does not touch the
                        // linked User.
                        ctx.Entry(student).State = System.Data.Entity.EntityState.Deleted;
                        ctx.SaveChanges();

                        return true;
                    }
                    // An empty key or an unknown id returns false without saving anything.
                    return false;
                });

                return DataContext(result);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        private static List<Student> ToStudents(IQueryable<Exam.Data.Student> students)
        {
            // The Select runs inside the query, so the User fields are read in SQL. ToList
            // materializes the rows inside the lambda, so the returned list no longer needs the
            // context.
            return students
                .Select(student => new Student()
                {
                    Key = student.Id,
                    Firstname = student.User.FirstName,
                    Middlename = student.User.MIddleName,
                    Lastname = student.User.LastName,
                    FacultyNumber = student.FacultyNumber
                })
                .ToList();
        }
    }
}
