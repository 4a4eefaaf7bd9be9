/*
 * Opens and closes a console window through kernel32 and runs a background logger that appends
 * queued lines to a file. Callers queue timestamped lines with W, but only while the recorder
 * thread started by StartRecoder is alive. That thread takes the whole shared list under LogLock,
 * writes it to Path as UTF-8, and polls once a second while the list is empty. StopRecoder clears
 * autoThreadSwitch, so the thread exits at its next empty check, and then waits for it.
 */
using av3634Jn0RMWbXOd4g;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security;


namespace NetAnalyzer.Log
{
    [SuppressUnmanagedCodeSecurity]
    public class LogForm
    {
        [DllImport("kernel32.dll")]
        private static extern bool AllocConsole();
        [DllImport("kernel32.dll")]
        private static extern bool FreeConsole();
        public static void StartLogForm()
        {
            AllocConsole();
        }

        public static void StopLogForm()
        {
            FreeConsole();
        }
        public static void Write(string str)
        {
        }

        public static string Read()
        {
            // Reads from whichever console the process currently has, such as one opened by
            // StartLogForm.
            return Console.ReadLine();
        }

    }

    public class LogWriter
    {

        /// <summary>
        /// Pending lines. The recorder thread replaces this list with a new one, so any access must
        /// go through LogLock and no reference to it should be kept.
        /// </summary>
        static List<string> LogCache = new List<string>();
        private static readonly object LogLock = new object();
        static Thread RecodeThread;
        private static string FullLogName;
        /// <summary>
        /// While true, the recorder keeps polling an empty cache. Once it is false, the recorder
        /// stops the first time it finds the cache empty.
        /// </summary>
        private static bool autoThreadSwitch;

        /// <summary>
        /// 有完整路径
        /// </summary>
        public static string Path
        {
            get { return FullLogName; }
            set { FullLogName = value; }
        }

        public static string TimePath
        {
            get
            {
                return string.Format(ryMP83fnhUmdEf9cFO.XA22ZGi1X(0), DateTime.Now.ToLocalTime().ToString(ryMP83fnhUmdEf9cFO.XA22ZGi1X(18)));
            }
        }

        public static void W(string msg)
        {
            // Messages sent before StartRecoder or after the recorder has exited are dropped, not
            // queued.
            if (RecodeThread == null || RecodeThread.IsAlive == false)
            {
                return;
            }
            lock (LogLock)
            {
                LogCache.Add(string.Format(ryMP83fnhUmdEf9cFO.XA22ZGi1X(38), DateTime.Now.ToLocalTime().ToString(), ryMP83fnhUmdEf9cFO.XA22ZGi1X(76), msg));
            }
        }

        public static void W(LogType logType, string msg)
        {
            if (RecodeThread == null || RecodeThread.IsAlive == false)
            {
                return;
            }
            lock (LogLock)
            {
                // Same layout as W(msg), with the enum name in the second slot.
                LogCache.Add(string.Format(ryMP83fnhUmdEf9cFO.XA22ZGi1X(38), DateTime.Now.ToLocalTime().ToString(), logType.ToString(), msg));
            }
        }

        public static void StartRecoder()
        {
            RecodeThread = new Thread(() =>
            {
                while (true)
                {
                    bool sleep = true;
                    lock (LogLock)
                    {
                        // Other threads only add lines, so the count seen here can only grow
                        // before the swap below.
                        if (LogCache.Count != 0)
                        {
                            sleep = false;
                        }
                    }
                    if (sleep)
                    {
                        if (!autoThreadSwitch)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                        continue;
                    }
                    List<string> temp = null;
                    lock (LogLock)
                    {
                        // Swapping in a new list lets writers keep adding while the file write
                        // runs outside the lock.
                        temp = LogCache;
                        LogCache = new List<string>();
                    }
                    StringBuilder sb = new StringBuilder();
                    foreach (string item in temp)
                    {
                        sb.AppendLine(item);
                    }
                    try
                    {
                        // Any failure, for example an unset Path, is swallowed. This batch is
                        // already out of the cache, so it is not written.
                        System.IO.File.AppendAllText(Path, sb.ToString(), Encoding.UTF8);
                    }
                    catch (Exception)
                    {
                    }
                }
            });
            // A background thread does not keep the process alive, so lines are flushed at exit
            // only if StopRecoder is called.
            RecodeThread.IsBackground = true;
            // Set before Start so the thread's first empty check does not end it at once.
            autoThreadSwitch = true;
            RecodeThread.Start();
        }

        public static void StopRecoder()
        {
            autoThreadSwitch = false;
            if (RecodeThread != null && RecodeThread.IsAlive)
            {
                // Returns only after the cache is drained, which can take up to one sleep of a
                // second.
                RecodeThread.Join();
            }
        }
    }
}
