using System;

namespace NetAnalyzer.Unitls.Arrows
{
	/// <summary>
	/// 箭头终点标识。
	/// </summary>
	[Flags]
	public enum ArrowEnds
	{
		/// <summary>
		/// 无。
		/// </summary>
		None = 0,

		/// <summary>
		/// 起点。
		/// </summary>
		Start = 1,

		/// <summary>
		/// 终点。
		/// </summary>
		End = 2,

		/// <summary>
		/// 两端。
		/// </summary>
		Both = 3
		
	}
}
