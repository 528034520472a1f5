using System;
using System.Data;
using System.Windows.Forms;
using TalmeTix.WinControls;

namespace TalmeTix.OnTime.UserInterface
{
	/// <summary>
	/// Lists and optional dates shared by the add/edit forms.
	/// </summary>
	internal class EditUtils
	{
		/// <summary>
		/// Binds a list to the Name column of a table; noneText adds a first item with the id 0.
		/// </summary>
		public static void FillList(ComboBox list, DataTable table, string valueField, string noneText)
		{
			if (noneText != null)
			{
				DataRow row = table.NewRow();
				row[valueField] = 0;
				row["Name"] = noneText;
				table.Rows.InsertAt(row, 0);
			}
			list.DisplayMember = "Name";
			list.ValueMember = valueField;
			list.DataSource = table;
		}

		/// <summary>
		/// An id the list does not hold, such as an unset default, selects the first item.
		/// </summary>
		public static void Select(ComboBox list, int id)
		{
			list.SelectedValue = id;
			if (list.SelectedIndex == -1 && list.Items.Count > 0)
			{
				list.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// An empty box is stored as "", as its Rtf holds header markup even with no text.
		/// </summary>
		public static string GetRtf(RichTextBoxWithToolbar box)
		{
			return box.Text == "" ? "" : box.Rtf;
		}

		/// <summary>
		/// An unchecked picker stands for "no date" (DateTimePicker.MinDateTime).
		/// </summary>
		public static void SetDate(DateTimePicker picker, DateTime date)
		{
			// The value goes first, as setting it may check the box.
			if (date != DateTimePicker.MinDateTime)
			{
				picker.Value = date;
			}
			picker.Checked = date != DateTimePicker.MinDateTime;
		}

		public static DateTime GetDate(DateTimePicker picker)
		{
			return picker.Checked ? picker.Value : DateTimePicker.MinDateTime;
		}
	}
}
