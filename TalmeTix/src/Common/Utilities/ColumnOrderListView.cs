using System;
using System.Windows.Forms;

namespace TalmeTix.Common.Utilities
{
	/// <summary>
	/// A ListView whose column display order and widths can be read and restored, one value per
	/// column in the columns' own order.
	/// </summary>
	public class ColumnOrderListView : System.Windows.Forms.ListView
	{
		public ColumnOrderListView()
		{
		}

		public int[] GetColumnOrders()
		{
			int[] orders = new int[Columns.Count];
			for (int i = 0; i < Columns.Count; i++)
				orders[i] = Columns[i].DisplayIndex;
			return orders;
		}

		/// <summary>
		/// A null array, or one saved for another number of columns, leaves the order as it is.
		/// </summary>
		public void SetColumnOrders(int[] orders)
		{
			if (orders == null || orders.Length != Columns.Count)
				return;
			for (int i = 0; i < Columns.Count; i++)
				Columns[i].DisplayIndex = orders[i];
		}

		public int[] GetColumnWidths()
		{
			int[] widths = new int[Columns.Count];
			for (int i = 0; i < Columns.Count; i++)
				widths[i] = Columns[i].Width;
			return widths;
		}

		/// <summary>
		/// A null array, or one saved for another number of columns, leaves the widths as they are.
		/// </summary>
		public void SetColumnWidths(int[] widths)
		{
			if (widths == null || widths.Length != Columns.Count)
				return;
			for (int i = 0; i < Columns.Count; i++)
				Columns[i].Width = widths[i];
		}
	}
}
