// Stand-in for DevExpress, which is not served here: Await blocks until the task has finished.
using System.Threading.Tasks;

namespace DevExpress.XtraPrinting.Native.Extensions
{
    public static class TaskExtensions
    {
        public static void Await(this Task task)
        {
            task.GetAwaiter().GetResult();
        }
    }
}
