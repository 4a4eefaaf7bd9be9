/*
 * A bordered label cell with centered content, sized from the shared grid spans in GridCommon.
 * Count widens the cell across that many columns. Offset, X and Y hold positions, and FieldList
 * can hold child cells.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.DataTrace
{
	public class FieldItem : Label
	{
		private int count_;

		private int offset_;

		private int x_;

		private int y_;

		private List<FieldItem> fieldlist_;

		public FieldItem()
		{
			this.count_ = 1;
			this.fieldlist_ = new List<FieldItem>();
			this.VerticalContentAlignment = VerticalAlignment.Center;
			this.HorizontalContentAlignment = HorizontalAlignment.Center;
			// Width and height are copied from GridCommon here, so later span changes affect only
			// cells created or resized afterwards.
			this.Width = GridCommon.SpanX;
			this.Height = GridCommon.SpanY;
			this.BorderBrush = new SolidColorBrush(Colors.Black);
			this.BorderThickness = new Thickness(1.0);
			this.Background = new SolidColorBrush(Colors.Snow);
		}

		public int Count
		{
			get
			{
				// Never reports fewer than one column.
				if (this.count_ < 1)
				{
					this.count_ = 1;
				}
				return this.count_;
			}
			set
			{
				if (value < 1)
				{
					value = 1;
				}
				this.count_ = value;
				// Width follows the column count. For example, Count 3 with SpanX 20 gives a width
				// of 60.
				this.Width = GridCommon.SpanX * this.count_;
			}
		}

		public int Offset
		{
			get
			{
				return this.offset_;
			}
			set
			{
				this.offset_ = value;
			}
		}

		public int X
		{
			get
			{
				return this.x_;
			}
			set
			{
				this.x_ = value;
			}
		}

		public int Y
		{
			get
			{
				return this.y_;
			}
			set
			{
				this.y_ = value;
			}
		}

		private void AddSubFieldItemList(int offset, int count)
		{
			this.Offset = offset;
			this.Count = count;
			// X is the offset modulo SpanX. For example, offset 45 with SpanX 20 gives 5.
			this.X = this.Offset % GridCommon.SpanX;
		}

		public List<FieldItem> FieldList
		{
			get
			{
				return this.fieldlist_;
			}
			set
			{
				this.fieldlist_ = value;
			}
		}
	}
}
