using System;

namespace NetAnalyzer.Unitls.Job
{
	/// <summary>
	/// base class
	/// </summary>
	public abstract class BaseJob
	{
		/// <summary>
		/// These backing fields are shared with Job, which creates _timerInfo on demand and caches
		/// _nextrunTime between reads.
		/// </summary>
		protected TimerInfo _timerInfo;
		protected DateTime _nextrunTime;
		/// <summary>
		/// 计时器信息
		/// </summary>
		public abstract TimerInfo TimerInfo{get;set;}

        /// <summary>
        /// 下次运行时间
        /// </summary>
		public abstract DateTime NextrunTime{get;}
	}
}
