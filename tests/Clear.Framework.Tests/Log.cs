/*
 * Joins the text of every file in the logs folder under the application base directory, or returns
 * an empty string when that folder does not exist.
 */
using System;
using System.IO;
using System.Linq;

namespace Clear.Framework.Tests
{
    /// <summary>
    /// Reads what NLog.config's file target wrote.
    /// </summary>
    public static class Log
    {
        public static string Read()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            if (!Directory.Exists(folder))
                return "";
            return string.Concat(Directory.GetFiles(folder).Select(file =>
            {
                // FileShare.ReadWrite lets the test read a file that the logger still has open for
                // writing.
                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd();
            }));
        }
    }
}
