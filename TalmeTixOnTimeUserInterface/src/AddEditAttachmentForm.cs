/*
 * Dialog that either attaches a new file to a Defect or Feature through IAttachable.AttachFile, or
 * edits an existing Attachment and saves it with Attachments.UpdateAttachment. The constructor
 * chooses the mode. The Defect and Feature constructors set source and work on a fresh Attachment.
 * The Attachment constructor leaves source null and fills the controls from that attachment. OK
 * reads the file when needed, copies the description and storage flag, saves, and sets
 * DialogResult.OK.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Attaches a file to a defect or feature, or edits an attachment; OK means it was saved.
	/// </summary>
	public class AddEditAttachmentForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label fileLabel;
		private System.Windows.Forms.TextBox fileTextBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.CheckBox storeInDBCheckBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Replaced by the caller's attachment in edit mode.
		/// </summary>
		private Attachment attachment = new Attachment();
		/// <summary>
		/// Null means edit mode; otherwise okButton_Click saves the attachment through AttachFile.
		/// </summary>
		private IAttachable source;

		/// <summary>
		/// Private, so every caller must use a constructor that chooses a mode.
		/// </summary>
		private AddEditAttachmentForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public AddEditAttachmentForm(Defect defect) : this()
		{
			source = defect;
		}

		public AddEditAttachmentForm(Feature feature) : this()
		{
			source = feature;
		}

		public AddEditAttachmentForm(Attachment attachment) : this()
		{
			this.attachment = attachment;
			fileTextBox.Text = attachment.FullPath;
			descriptionTextBox.Text = attachment.Description;
			storeInDBCheckBox.Checked = attachment.StoreInDB;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.fileLabel = new System.Windows.Forms.Label();
			this.fileTextBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.descriptionTextBox = new System.Windows.Forms.TextBox();
			this.storeInDBCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// fileLabel
			// 
			this.fileLabel.Location = new System.Drawing.Point(12, 15);
			this.fileLabel.Name = "fileLabel";
			this.fileLabel.Size = new System.Drawing.Size(72, 16);
			this.fileLabel.TabIndex = 0;
			this.fileLabel.Text = "File:";
			// 
			// fileTextBox
			// 
			this.fileTextBox.Location = new System.Drawing.Point(84, 12);
			this.fileTextBox.Name = "fileTextBox";
			this.fileTextBox.Size = new System.Drawing.Size(264, 20);
			this.fileTextBox.TabIndex = 1;
			// 
			// browseButton
			// 
			this.browseButton.Location = new System.Drawing.Point(354, 11);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(34, 22);
			this.browseButton.TabIndex = 2;
			this.browseButton.Text = "...";
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Location = new System.Drawing.Point(12, 41);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(72, 16);
			this.descriptionLabel.TabIndex = 3;
			this.descriptionLabel.Text = "Description:";
			// 
			// descriptionTextBox
			// 
			this.descriptionTextBox.Location = new System.Drawing.Point(84, 38);
			this.descriptionTextBox.Name = "descriptionTextBox";
			this.descriptionTextBox.Size = new System.Drawing.Size(304, 20);
			this.descriptionTextBox.TabIndex = 4;
			// 
			// storeInDBCheckBox
			// 
			this.storeInDBCheckBox.Checked = true;
			this.storeInDBCheckBox.Location = new System.Drawing.Point(84, 64);
			this.storeInDBCheckBox.Name = "storeInDBCheckBox";
			this.storeInDBCheckBox.Size = new System.Drawing.Size(304, 20);
			this.storeInDBCheckBox.TabIndex = 5;
			this.storeInDBCheckBox.Text = "Store the file in the database (otherwise link to its path)";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(232, 96);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 6;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(313, 96);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "&Cancel";
			// 
			// AddEditAttachmentForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 131);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.storeInDBCheckBox);
			this.Controls.Add(this.descriptionTextBox);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.fileTextBox);
			this.Controls.Add(this.fileLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddEditAttachmentForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Attachment";
			this.ResumeLayout(false);

		}
		#endregion

		private void browseButton_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				fileTextBox.Text = openFileDialog.FileName;
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// A new attachment, another file, or storing a linked file reads the file; otherwise a
			// stored attachment keeps its data.
			if (source != null || fileTextBox.Text != attachment.FullPath || (storeInDBCheckBox.Checked && attachment.FileData == null))
			{
				// The file is checked only when it is about to be read; an edit that keeps the
				// file skips the check.
				if (!File.Exists(fileTextBox.Text))
				{
					MessageBox.Show("The file '" + fileTextBox.Text + "' could not be found.", "File Not Found");
					return;
				}
				attachment.FullPath = fileTextBox.Text;
				attachment.FileName = Path.GetFileName(fileTextBox.Text);
				// When the box is unchecked, only the path is kept and FileData is null.
				attachment.FileData = storeInDBCheckBox.Checked ? File.ReadAllBytes(fileTextBox.Text) : null;
				attachment.AttachDate = DateTime.Now;
				// The current user is read from AppDomain data and must be set there before OK is
				// pressed.
				attachment.CreatedById = ((User) AppDomain.CurrentDomain.GetData("CurrentUser")).UserId;
			}
			attachment.Description = descriptionTextBox.Text;
			attachment.StoreInDB = storeInDBCheckBox.Checked;

			if (source != null)
			{
				source.AttachFile(attachment);
			}
			else
			{
				new Attachments().UpdateAttachment(attachment);
			}
			// Setting DialogResult closes the modal dialog; the Cancel button closes it through
			// its designer-set DialogResult.
			this.DialogResult = DialogResult.OK;
		}
	}
}
