/*
 * Computes a job's next run time from its TimerInfo and runs the job's work behind a catch that
 * logs failures to a shared file. NextrunTime caches its answer in _nextrunTime and only
 * recomputes once that time has passed. RunJob calls the virtual Run, which subclasses override.
 * The start, end, error and output events carry a JobEventArgs and fire only when a handler is
 * attached.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace NetAnalyzer.Unitls.Job
{
	/// <summary>
	/// 计划任务基类
	/// </summary>
	public partial class Job : BaseJob,IJob
	{
        /// <summary>
        /// 计时器信息
        /// </summary>
        public sealed override TimerInfo TimerInfo
        {
            set { _timerInfo = value; }
            // Lazily creates a default TimerInfo, so reads never return null.
            get { if (_timerInfo == null)_timerInfo = new TimerInfo(); return _timerInfo; }
        }

        /// <summary>
        /// 下次运行时间
        /// </summary>
        public sealed override DateTime NextrunTime
        {
            get
            {
                // Formatting to whole seconds and parsing back drops the sub-second part of now.
                DateTime now = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // Reading through the property guarantees a non-null TimerInfo before its fields
                // are used.
                _timerInfo = TimerInfo;
                // A cached time still in the future is kept, unless every TimerInfo field is zero,
                // which forces now on each read. Once it has passed, a new time is built from now,
                // and the first negative field, from Month down, sets the period.
                if (_nextrunTime < now)
                {
                    _nextrunTime = now;
                    //计算预定时间
                    if (_timerInfo.Month < 0)
                    {
                        // A negative Month repeats every |Month| months, with Day clamped to
                        // 1..days in this month (Day 31 in a 30-day month gives the 30th). Hour,
                        // Minute and Second must be valid clock values here or the constructor
                        // throws.
                        _nextrunTime = new DateTime(_nextrunTime.Year, _nextrunTime.Month, Math.Max(1, Math.Min(_timerInfo.Day, DateTime.DaysInMonth(_nextrunTime.Year, _nextrunTime.Month))), _timerInfo.Hour, _timerInfo.Minute, _timerInfo.Second);
                        if (_nextrunTime < now)
                            _nextrunTime = _nextrunTime.AddMonths(-_timerInfo.Month);
                    }
                    else if (_timerInfo.Day < 0)
                    {
                        // A negative Day repeats every |Day| days. For example, with Day -1, Hour
                        // 2 and now 10:00, today's 02:00 has passed, so the result is tomorrow at
                        // 02:00.
                        _nextrunTime = new DateTime(_nextrunTime.Year, _nextrunTime.Month, _nextrunTime.Day, _timerInfo.Hour, _timerInfo.Minute, _timerInfo.Second);
                        if (_nextrunTime < now)
                            _nextrunTime = _nextrunTime.AddDays(-_timerInfo.Day);
                    }
                    else if (_timerInfo.Hour < 0)
                    {
                        // A negative Hour keeps the current hour. For example, with Minute 15 and
                        // now 10:40, 10:15 has passed, so Hour -3 gives 13:15.
                        _nextrunTime = new DateTime(_nextrunTime.Year, _nextrunTime.Month, _nextrunTime.Day, _nextrunTime.Hour, _timerInfo.Minute, _timerInfo.Second);
                        if (_nextrunTime < now)
                            _nextrunTime = _nextrunTime.AddHours(-_timerInfo.Hour);
                    }
                    else if (_timerInfo.Minute < 0)
                    {
                        _nextrunTime = new DateTime(_nextrunTime.Year, _nextrunTime.Month, _nextrunTime.Day, _nextrunTime.Hour, _nextrunTime.Minute, _timerInfo.Second);
                        if (_nextrunTime < now)
                            _nextrunTime = _nextrunTime.AddMinutes(-_timerInfo.Minute);
                    }
                }
                else if (_timerInfo.Year == 0 && _timerInfo.Month == 0 && _timerInfo.Day == 0 && _timerInfo.Hour == 0 && _timerInfo.Minute == 0 && _timerInfo.Second == 0)
                    _nextrunTime = now;
                return _nextrunTime;
            }
        }

        /// <summary>
        /// 执行开始
        /// </summary>
		public virtual void Run(){}

        /// <summary>
        /// Static, so all Job instances serialize their writes to the one error file.
        /// </summary>
        private static readonly object _errorLogLock = new object();

        /// <summary>
        /// Any exception from Run is caught here and does not reach the caller.
        /// </summary>
        public void RunJob()
        {
            try { Run(); }
            catch (Exception ex)
            {
                //1、写到文件Error_Job.txt
                //2、控制台输出
                string currdir = Directory.GetCurrentDirectory();
                string path = currdir + @"\Error_Job.txt";
                lock (_errorLogLock)
                {
                    // OpenOrCreate opens an existing file at its start, so new text is written
                    // from the file's beginning.
                    FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    Exception nowex = ex;
                    // Walks the InnerException chain so each nested cause is written, outermost
                    // first.
                    while (nowex != null)
                    {
                        sw.WriteLine(nowex.Message);
                        sw.WriteLine(nowex.StackTrace);
                        nowex = nowex.InnerException;
                    }
                    sw.WriteLine(Environment.NewLine);
                    sw.Flush();
                    sw.Close();
                    fs.Close();
                }
                Console.WriteLine("出现异常，请查看错误文件 " + path);
            }
        }

        /// <summary>
        /// 作业执行完成事件
        /// </summary>
        public event delOnJobComplete JobComplete;
        /// <summary>
        /// 作业执行开始事件
        /// </summary>
        public event delOnJobStart JobStart;
        /// <summary>
        /// 作业输出事件
        /// </summary>
        public event delOutputHandler JobOutput;
        /// <summary>
        /// 作业错误事件
        /// </summary>
        public event delOnJobError JobError;

        /// <summary>
        /// 抛出输出事件
        /// </summary>
        /// <param name="msg">输出信息</param>
        /// <param name="obj">输出对象</param>
        public void RaiseOutput(string msg, object obj)
        {
            if (JobOutput != null)
            {
                JobOutput(this, new JobEventArgs { mssage = msg, Object = obj });
            }
        }

        /// <summary>
        /// 抛出事件
        /// </summary>
        /// <param name="msg">信息</param>
        /// <param name="obj">对象</param>
        /// <param name="er">事件类型</param>
        void RaiseEvent(string msg, object obj, JobEventKind er)
        {

            var e = new JobEventArgs { mssage = msg, Object = obj };
            // Each kind raises its event only if it has subscribers; other kinds raise nothing.
            switch (er)
            {
                case JobEventKind.BEGIN: if (JobStart != null) { JobStart(this, e); } break;
                case JobEventKind.EXCETION: if (JobError != null) { JobError(this, e); } break;
                case JobEventKind.END: if (JobComplete != null) { JobComplete(this, e); } break;
            }
        }
    }
}
