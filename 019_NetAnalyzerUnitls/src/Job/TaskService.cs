/*
 * Checks a shared list of Job objects about once a second and starts, on its own background
 * thread, each job whose next run time falls in the current minute. A dictionary remembers the run
 * time last started for each job, so a scheduled time fires once even though the loop sees it on
 * many polls within that minute. Start never returns, so it blocks its calling thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace NetAnalyzer.Unitls.Job
{
    public class TaskService
    {
        private System.Collections.Generic.List<Job> JobList;

        /// <summary>
        /// Maps each job to the NextrunTime it was last started for; entries are overwritten, never
        /// removed.
        /// </summary>
        private Dictionary<Job, DateTime> startedRunTimes = new Dictionary<Job, DateTime>();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TaskService(System.Collections.Generic.List<Job> JobList)
        {
            this.JobList = JobList;
        }

        /// <summary>
        /// 检查任务
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start()
        {
            while(true)
            {
                DateTime now = DateTime.Now;
                Console.WriteLine($"当前时间: {now.ToString("yyyy/MM/dd HH:mm:ss")}");
                Console.WriteLine($"心跳监测");
                Console.WriteLine($"任务集合总数:" + JobList.Count);
                List<Job> OpList = new System.Collections.Generic.List<Job>();
                foreach(var item in JobList)
                {
                    DateTime times = item.NextrunTime;
                    Console.WriteLine($"任务{item.GetType().Name}下次执行时间为{times}");
                    // Compares at minute precision: a run time of 10:05:30 matches a poll at
                    // 10:05:02, so a job still fires if no poll lands on its exact second.
                    if (times.ToString("yyyy/MM/dd HH:mm").Equals(now.ToString("yyyy/MM/dd HH:mm"))
                        && !(startedRunTimes.ContainsKey(item) && startedRunTimes[item] == times))
                    {
                        startedRunTimes[item] = times;
                        OpList.Add(item);
                    }
                }
                if (OpList.Count>0)
                {
                    foreach(var item in OpList)
                    {
                        CreateTimerTaskService(item);
                    }
                }
                Thread.Sleep(1000);
                Console.Clear();
            }
        }

        /// <summary>
        /// 创建任务
        /// </summary>
        /// <param name="task"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CreateTimerTaskService(Job task)
        {
            Console.WriteLine("执行任务"+task.GetType().Name+"");
            Thread thread = new Thread(task.RunJob);//创建
            thread.Name = task.GetType().Name;
            // A background thread does not keep the process alive after foreground threads end.
            thread.IsBackground = true;
            thread.Start();//启动
        }
    }
}
