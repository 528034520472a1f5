/*
 * Static helpers for Windows Forms screens: a modal text prompt, filling a ListView or a bound
 * list control from data tables, and opening an attachment with the desktop's associated program.
 * OpenAttachment either writes bytes held in the database to a read-only copy in a TempFiles
 * folder beside the executable, or takes the file's stored path. It then hands the path to Open,
 * which falls back to xdg-open when Process.Start cannot run the target, and shows any failure in
 * a message box. The list helpers expect particular column names, and the resource helper rewrites
 * the caller's own rows.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

using System.Diagnostics;

using TalmeTix.OnTime.DataLayer;

namespace TalmeTix.OnTime.UserInterface
{
	public class UIUtils
	{
		public UIUtils()
		{
		}

		/// <summary>
		/// Returns OK with the typed text, or Cancel with defaultText when the dialog closes any
		/// other way; the form is disposed on both paths.
		/// </summary>
		public static DialogResult InputBox(string title, string header, string inputLabel, string defaultText, out string returnText)
		{
			// show the single input form
			SingleInputForm inputForm = new SingleInputForm();
			inputForm.Title = title;
			inputForm.HeaderLabel = header;
			inputForm.InputLabel = inputLabel;
			inputForm.DefaultText = defaultText;

			if (inputForm.ShowDialog() == DialogResult.OK) {
				returnText = inputForm.ReturnValue;
				inputForm.Dispose();
				return DialogResult.OK;
			}
			else {
				returnText = defaultText;
				inputForm.Dispose();
				return DialogResult.Cancel;
			}
		}

		public static void FillAttachmentsList(ListView view, DataSet attachmentsDataSet)
		{
			view.Items.Clear();

			// Only the first table is read; AttachDate and StoreInDb are cast to DateTime and
			// bool, so a DBNull in either throws InvalidCastException.
			foreach (DataRow row in attachmentsDataSet.Tables[0].Rows)
			{
				string[] itemText = {
										row["FileName"].ToString(), 
										((DateTime)row["AttachDate"]).ToShortDateString(),
										((bool)row["StoreInDb"]) ? "Yes" : "No",
										row["Description"].ToString()
									};
				ListViewItem item = new ListViewItem(itemText);
				// The AttachmentId is kept in Tag so a selected item can be mapped back to its
				// row.
				item.Tag = row["AttachmentId"];

				view.Items.Add(item);
			}
		}

		/// <summary>
		/// Opens a link or file with the program the desktop has for it. Mono's Process.Start runs
		/// only programs, so a target it cannot start goes to xdg-open, as one argument; a rooted
		/// path that is not there is not, and the exception goes on to the caller.
		/// </summary>
		public static void Open(string target)
		{
			try {
				Process.Start(target);
			}
			catch (System.ComponentModel.Win32Exception) {
				if (Path.IsPathRooted(target) && ! File.Exists(target))
					throw;
				Process.Start("xdg-open", "\"" + target + "\"");
			}
		}

		public static void OpenAttachment(Attachment attachment)
		{
			string attachmentPath;

			if (attachment.StoreInDB) {
				// Files held in the database are written to a TempFiles folder beside the
				// executable, which is created on first use.
				string tempPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\TempFiles";
				if (! Directory.Exists(tempPath))
				{
					Directory.CreateDirectory(tempPath);
				}

				// The folder path ends in exactly one separator, so the prefix check below cannot
				// match a sibling folder such as TempFilesX.
				string fullTempPath = Path.GetFullPath(tempPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				// GetFileName drops any directory part of the stored name, so a FileName of
				// 'a/b/report.pdf' resolves to report.pdf inside the temp folder.
				attachmentPath = Path.GetFullPath(Path.Combine(fullTempPath, Path.GetFileName(attachment.FileName)));
				// Rejects a result that lies outside the folder, or one equal to the folder
				// itself, which a name with no file part would produce.
				if (!attachmentPath.StartsWith(fullTempPath, StringComparison.OrdinalIgnoreCase) || attachmentPath.Length == fullTempPath.Length)
				{
					throw new ArgumentException("Invalid attachment file name: " + attachment.FileName);
				}
                if (File.Exists(attachmentPath))
                {
                    // An earlier copy was left read-only, so its attribute is cleared before it is
                    // deleted; the CreateNew below fails if the file still exists.
                    File.SetAttributes(attachmentPath, FileAttributes.Normal);
                    File.Delete(attachmentPath);
                }

				FileStream fs = new FileStream(attachmentPath, FileMode.CreateNew);
				fs.Write(attachment.FileData, 0, attachment.FileData.Length);
				fs.Close();

				// make the file read-only
				File.SetAttributes(attachmentPath, FileAttributes.ReadOnly);
			}
			else {
				// Files not stored in the database are opened in place from their recorded path.
				attachmentPath = attachment.FullPath;
			}

			try {
				Open(attachmentPath);
			}
			catch (Exception err) {
				// Errors from opening are reported to the user rather than rethrown; errors from
				// writing the copy above still reach the caller.
				MessageBox.Show(err.Message, "Error Opening File");

				if (attachment.StoreInDB && File.Exists(attachmentPath))
				{
					// The copy was made read-only above, which Delete refuses.
					File.SetAttributes(attachmentPath, FileAttributes.Normal);
					File.Delete(attachmentPath);
				}
			}
		}

		public static void FillListFromDataSetResource(ListControl listControl, DataTable dt, string resourceColumn, string valueColumn, string sortString)
		{
			foreach (DataRow row in dt.Rows) {
				// Each row's resource column is overwritten in place with the looked-up text, so
				// the caller's table changes, and a second call would look up the already
				// translated strings.
				row[resourceColumn] = DataTools.GetResourceManager().GetString(row[resourceColumn].ToString());
			}

			listControl.DisplayMember = resourceColumn;
			listControl.ValueMember = valueColumn;
			// The sort is set on DefaultView, which is what the control shows when its DataSource
			// is the table.
			dt.DefaultView.Sort = sortString;

			// DataSource is assigned last, so the display member, the value member and the sort
			// are already in place when binding happens.
			listControl.DataSource = dt;
		}
	}
}
