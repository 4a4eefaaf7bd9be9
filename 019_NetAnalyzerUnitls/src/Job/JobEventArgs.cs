using System;

namespace NetAnalyzer.Unitls.Job
{
	/// <summary>
	/// 控制台输出事件
	/// </summary>
	public class JobEventArgs: EventArgs
	{
		/// <summary> 输出内容 </summary>
		public string mssage{get;set;}
		/// <summary> 输出对象 </summary>
		public object Object{get;set;}
	}
}
