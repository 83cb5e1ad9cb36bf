/*
 * Appends timestamped text lines to one UTF-8 log file per day under a fixed folder on drive C. A
 * static lock makes concurrent callers in the process take turns, so their lines don't interleave.
 * Errors are not caught and reach the caller after the streams are closed.
 */
using FamilyTree;
using System;
using System.IO;
using System.Linq;
using System.Text;



namespace FamilyTree.Model
{
    public class LogUtil
    {
        /// <summary>
        /// A single static lock object is shared by every call, so only one thread in the process
        /// opens the log file at a time.
        /// </summary>
        private static readonly object writeFile = new object();
        //写入日志文本
        public static void WriteLog(string debugstr)
        {
            lock (writeFile)
            {
                FileStream fs = null;
                StreamWriter sw = null;
                try
                {
                    // The name comes from the current date in yyyy-MM-dd form plus .txt, so each
                    // calendar day gets its own file.
                    string strlogDateTime = DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                    string ph = "C:\\LogFamilyTree";
                    // The folder is created on first use; creating a folder that already exists
                    // does nothing.
                    if (!Directory.Exists(ph))
                        Directory.CreateDirectory(ph);
                    // Append mode creates the file if it is missing and otherwise writes at the
                    // end, so earlier entries are kept.
                    fs = new FileStream(ph + "/" + strlogDateTime, FileMode.Append, FileAccess.Write);
                    sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
                    // WriteLine plus the extra "\r\n" leaves a blank line after each entry.
                    sw.WriteLine(DateTime.Now.ToString() + "     " + debugstr + "\r\n");

                }
                finally
                {
                    // This runs even when opening or writing throws; the writer is flushed and
                    // disposed before the stream, and the lock is released when the exception
                    // propagates.
                    if (sw != null)
                    {
                        sw.Flush();
                        sw.Dispose();
                        sw = null;
                    }
                    if (fs!=null)
                    {
                        fs.Dispose();
                        fs = null;
                    }
                }
            }
                
        }
    }
}
