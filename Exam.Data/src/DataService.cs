/*
 * Runs caller-supplied work against a new ExamEntities context, one per call, and disposes that
 * context once the delegate returns or throws; the generic overload hands back the delegate's
 * result.
 */
namespace Exam.Data
{
    public static class DataService
    {
        public delegate void ExamDataAccess(ExamEntities context);

        public delegate TData ExamDataAccess<out TData>(ExamEntities context);

        public static void DataContext(
          ExamDataAccess operation)
        {
            using (var context = new ExamEntities())
            {
                operation(context);
            }
        }

        public static TData DataContext<TData>(
          ExamDataAccess<TData> operation)
        {
            using (var context = new ExamEntities())
            {
                return operation(context);
            }
        }
    }
}
