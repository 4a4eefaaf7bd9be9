/*
 * Process-wide grid settings that cells read for their size, defaulting to 20 by 30 cells in a 32
 * by 30 grid.
 */
namespace NetAnalyzer.DataTrace
{
	public class GridCommon
	{
		public static int SpanX
		{
			get;
			set;
		}

		public static int SpanY
		{
			get;
			set;
		}

		public static int XCount
		{
			get;
			set;
		}

		public static int YCount
		{
			get;
			set;
		}

		static GridCommon()
		{
			GridCommon.SpanX = 20;
			GridCommon.SpanY = 30;
			GridCommon.XCount = 32;
			GridCommon.YCount = 30;
		}
	}
}
