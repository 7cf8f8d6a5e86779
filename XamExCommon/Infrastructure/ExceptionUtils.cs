using System;
using System.Text;

namespace XamExCommon.Infrastructure
{
    public static class ExceptionUtils
    {
        /// <summary>
        /// Type, message and stack trace of the exception and of each inner exception in turn.
        /// </summary>
        public static string CollectExceptionInfo(Exception e)
        {
            var info = new StringBuilder();
            for (Exception current = e; current != null; current = current.InnerException)
            {
                if (current != e)
                {
                    info.AppendLine("---> Inner exception:");
                }
                info.AppendLine(current.GetType().FullName + ": " + current.Message);
                if (current.StackTrace != null)
                {
                    info.AppendLine(current.StackTrace);
                }
            }
            return info.ToString();
        }

        /// <summary>
        /// The message a person should see: that of the innermost exception, where the cause lies.
        /// </summary>
        public static string ExtractExceptionMessage(Exception e)
        {
            while (e.InnerException != null)
            {
                e = e.InnerException;
            }
            return e.Message;
        }
    }
}
