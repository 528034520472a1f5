/*
 * Shows and edits the stored notification settings in one dialog. The Load handler fetches a
 * NotificationSettings object, keeps it in settings and copies each value to its control. OK
 * copies each control back into that same object, writes it through a new
 * NotificationSettingsHandler and closes the form with DialogResult.OK. Cancel, or Escape through
 * CancelButton, closes without writing. Nothing is written while the user edits, so the order is
 * load, edit, then one write on OK.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.Common.Utilities;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Who is mailed about which defect and feature events, and the mail server that sends it.
	/// </summary>
	public class NotificationServicesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox defectCreatedNotifyReportedByCheckBox;
		private System.Windows.Forms.CheckBox defectCreatedNotifyAssigneeCheckBox;
		private System.Windows.Forms.CheckBox defectChangedNotifyReportedByCheckBox;
		private System.Windows.Forms.CheckBox defectChangedNotifyAssigneeCheckBox;
		private System.Windows.Forms.CheckBox defectDeletedNotifyReportedByCheckBox;
		private System.Windows.Forms.CheckBox defectDeletedNotifyAssigneeCheckBox;
		private System.Windows.Forms.CheckBox featureCreatedNotifyRequestedByCheckBox;
		private System.Windows.Forms.CheckBox featureCreatedNotifyAssigneeCheckBox;
		private System.Windows.Forms.CheckBox featureChangedNotifyRequestedByCheckBox;
		private System.Windows.Forms.CheckBox featureChangedNotifyAssigneeCheckBox;
		private System.Windows.Forms.CheckBox featureDeletedNotifyRequestedByCheckBox;
		private System.Windows.Forms.CheckBox featureDeletedNotifyAssigneeCheckBox;
		private System.Windows.Forms.CheckBox doNotNotifyCauserCheckBox;
		private System.Windows.Forms.CheckBox smtpRequiresAuthCheckBox;
		private System.Windows.Forms.CheckBox includeWebLinkCheckBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox smtpServerTextBox;
		private System.Windows.Forms.TextBox smtpUserIdTextBox;
		private System.Windows.Forms.TextBox smtpPasswordTextBox;
		private System.Windows.Forms.TextBox smtpFromEmailTextBox;
		private System.Windows.Forms.TextBox webLinkBaseURLTextBox;
		private System.Windows.Forms.GroupBox defectsGroupBox;
		private System.Windows.Forms.GroupBox featuresGroupBox;
		private System.Windows.Forms.GroupBox mailGroupBox;
		private System.Windows.Forms.ComboBox mailFormatComboBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Set by the Load handler and reused by OK, so okButton_Click needs Load to have run
		/// first. Any value in it that the form does not show is written back as it was loaded.
		/// </summary>
		private NotificationSettings settings;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NotificationServicesForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.defectCreatedNotifyReportedByCheckBox = new System.Windows.Forms.CheckBox();
			this.defectCreatedNotifyAssigneeCheckBox = new System.Windows.Forms.CheckBox();
			this.defectChangedNotifyReportedByCheckBox = new System.Windows.Forms.CheckBox();
			this.defectChangedNotifyAssigneeCheckBox = new System.Windows.Forms.CheckBox();
			this.defectDeletedNotifyReportedByCheckBox = new System.Windows.Forms.CheckBox();
			this.defectDeletedNotifyAssigneeCheckBox = new System.Windows.Forms.CheckBox();
			this.featureCreatedNotifyRequestedByCheckBox = new System.Windows.Forms.CheckBox();
			this.featureCreatedNotifyAssigneeCheckBox = new System.Windows.Forms.CheckBox();
			this.featureChangedNotifyRequestedByCheckBox = new System.Windows.Forms.CheckBox();
			this.featureChangedNotifyAssigneeCheckBox = new System.Windows.Forms.CheckBox();
			this.featureDeletedNotifyRequestedByCheckBox = new System.Windows.Forms.CheckBox();
			this.featureDeletedNotifyAssigneeCheckBox = new System.Windows.Forms.CheckBox();
			this.doNotNotifyCauserCheckBox = new System.Windows.Forms.CheckBox();
			this.smtpRequiresAuthCheckBox = new System.Windows.Forms.CheckBox();
			this.includeWebLinkCheckBox = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.smtpServerTextBox = new System.Windows.Forms.TextBox();
			this.smtpUserIdTextBox = new System.Windows.Forms.TextBox();
			this.smtpPasswordTextBox = new System.Windows.Forms.TextBox();
			this.smtpFromEmailTextBox = new System.Windows.Forms.TextBox();
			this.webLinkBaseURLTextBox = new System.Windows.Forms.TextBox();
			this.defectsGroupBox = new System.Windows.Forms.GroupBox();
			this.featuresGroupBox = new System.Windows.Forms.GroupBox();
			this.mailGroupBox = new System.Windows.Forms.GroupBox();
			this.mailFormatComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.defectsGroupBox.SuspendLayout();
			this.featuresGroupBox.SuspendLayout();
			this.mailGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// defectsGroupBox
			// 
			this.defectsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.defectCreatedNotifyReportedByCheckBox, this.defectCreatedNotifyAssigneeCheckBox, this.defectChangedNotifyReportedByCheckBox,
				this.defectChangedNotifyAssigneeCheckBox, this.defectDeletedNotifyReportedByCheckBox, this.defectDeletedNotifyAssigneeCheckBox});
			this.defectsGroupBox.Location = new System.Drawing.Point(8, 8);
			this.defectsGroupBox.Name = "defectsGroupBox";
			this.defectsGroupBox.Size = new System.Drawing.Size(456, 96);
			this.defectsGroupBox.TabStop = false;
			this.defectsGroupBox.Text = "Defects";
			// 
			// defectCreatedNotifyReportedByCheckBox
			// 
			this.defectCreatedNotifyReportedByCheckBox.Location = new System.Drawing.Point(10, 18);
			this.defectCreatedNotifyReportedByCheckBox.Name = "defectCreatedNotifyReportedByCheckBox";
			this.defectCreatedNotifyReportedByCheckBox.Size = new System.Drawing.Size(216, 20);
			this.defectCreatedNotifyReportedByCheckBox.Text = "Notify the reporter of new defects";
			// 
			// defectCreatedNotifyAssigneeCheckBox
			// 
			this.defectCreatedNotifyAssigneeCheckBox.Location = new System.Drawing.Point(232, 18);
			this.defectCreatedNotifyAssigneeCheckBox.Name = "defectCreatedNotifyAssigneeCheckBox";
			this.defectCreatedNotifyAssigneeCheckBox.Size = new System.Drawing.Size(216, 20);
			this.defectCreatedNotifyAssigneeCheckBox.Text = "Notify the assignee of new defects";
			// 
			// defectChangedNotifyReportedByCheckBox
			// 
			this.defectChangedNotifyReportedByCheckBox.Location = new System.Drawing.Point(10, 44);
			this.defectChangedNotifyReportedByCheckBox.Name = "defectChangedNotifyReportedByCheckBox";
			this.defectChangedNotifyReportedByCheckBox.Size = new System.Drawing.Size(216, 20);
			this.defectChangedNotifyReportedByCheckBox.Text = "Notify the reporter of changes";
			// 
			// defectChangedNotifyAssigneeCheckBox
			// 
			this.defectChangedNotifyAssigneeCheckBox.Location = new System.Drawing.Point(232, 44);
			this.defectChangedNotifyAssigneeCheckBox.Name = "defectChangedNotifyAssigneeCheckBox";
			this.defectChangedNotifyAssigneeCheckBox.Size = new System.Drawing.Size(216, 20);
			this.defectChangedNotifyAssigneeCheckBox.Text = "Notify the assignee of changes";
			// 
			// defectDeletedNotifyReportedByCheckBox
			// 
			this.defectDeletedNotifyReportedByCheckBox.Location = new System.Drawing.Point(10, 70);
			this.defectDeletedNotifyReportedByCheckBox.Name = "defectDeletedNotifyReportedByCheckBox";
			this.defectDeletedNotifyReportedByCheckBox.Size = new System.Drawing.Size(216, 20);
			this.defectDeletedNotifyReportedByCheckBox.Text = "Notify the reporter of deletions";
			// 
			// defectDeletedNotifyAssigneeCheckBox
			// 
			this.defectDeletedNotifyAssigneeCheckBox.Location = new System.Drawing.Point(232, 70);
			this.defectDeletedNotifyAssigneeCheckBox.Name = "defectDeletedNotifyAssigneeCheckBox";
			this.defectDeletedNotifyAssigneeCheckBox.Size = new System.Drawing.Size(216, 20);
			this.defectDeletedNotifyAssigneeCheckBox.Text = "Notify the assignee of deletions";
			// 
			// featuresGroupBox
			// 
			this.featuresGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.featureCreatedNotifyRequestedByCheckBox, this.featureCreatedNotifyAssigneeCheckBox, this.featureChangedNotifyRequestedByCheckBox,
				this.featureChangedNotifyAssigneeCheckBox, this.featureDeletedNotifyRequestedByCheckBox, this.featureDeletedNotifyAssigneeCheckBox});
			this.featuresGroupBox.Location = new System.Drawing.Point(8, 110);
			this.featuresGroupBox.Name = "featuresGroupBox";
			this.featuresGroupBox.Size = new System.Drawing.Size(456, 96);
			this.featuresGroupBox.TabStop = false;
			this.featuresGroupBox.Text = "Features";
			// 
			// featureCreatedNotifyRequestedByCheckBox
			// 
			this.featureCreatedNotifyRequestedByCheckBox.Location = new System.Drawing.Point(10, 18);
			this.featureCreatedNotifyRequestedByCheckBox.Name = "featureCreatedNotifyRequestedByCheckBox";
			this.featureCreatedNotifyRequestedByCheckBox.Size = new System.Drawing.Size(216, 20);
			this.featureCreatedNotifyRequestedByCheckBox.Text = "Notify the requester of new features";
			// 
			// featureCreatedNotifyAssigneeCheckBox
			// 
			this.featureCreatedNotifyAssigneeCheckBox.Location = new System.Drawing.Point(232, 18);
			this.featureCreatedNotifyAssigneeCheckBox.Name = "featureCreatedNotifyAssigneeCheckBox";
			this.featureCreatedNotifyAssigneeCheckBox.Size = new System.Drawing.Size(216, 20);
			this.featureCreatedNotifyAssigneeCheckBox.Text = "Notify the assignee of new features";
			// 
			// featureChangedNotifyRequestedByCheckBox
			// 
			this.featureChangedNotifyRequestedByCheckBox.Location = new System.Drawing.Point(10, 44);
			this.featureChangedNotifyRequestedByCheckBox.Name = "featureChangedNotifyRequestedByCheckBox";
			this.featureChangedNotifyRequestedByCheckBox.Size = new System.Drawing.Size(216, 20);
			this.featureChangedNotifyRequestedByCheckBox.Text = "Notify the requester of changes";
			// 
			// featureChangedNotifyAssigneeCheckBox
			// 
			this.featureChangedNotifyAssigneeCheckBox.Location = new System.Drawing.Point(232, 44);
			this.featureChangedNotifyAssigneeCheckBox.Name = "featureChangedNotifyAssigneeCheckBox";
			this.featureChangedNotifyAssigneeCheckBox.Size = new System.Drawing.Size(216, 20);
			this.featureChangedNotifyAssigneeCheckBox.Text = "Notify the assignee of changes";
			// 
			// featureDeletedNotifyRequestedByCheckBox
			// 
			this.featureDeletedNotifyRequestedByCheckBox.Location = new System.Drawing.Point(10, 70);
			this.featureDeletedNotifyRequestedByCheckBox.Name = "featureDeletedNotifyRequestedByCheckBox";
			this.featureDeletedNotifyRequestedByCheckBox.Size = new System.Drawing.Size(216, 20);
			this.featureDeletedNotifyRequestedByCheckBox.Text = "Notify the requester of deletions";
			// 
			// featureDeletedNotifyAssigneeCheckBox
			// 
			this.featureDeletedNotifyAssigneeCheckBox.Location = new System.Drawing.Point(232, 70);
			this.featureDeletedNotifyAssigneeCheckBox.Name = "featureDeletedNotifyAssigneeCheckBox";
			this.featureDeletedNotifyAssigneeCheckBox.Size = new System.Drawing.Size(216, 20);
			this.featureDeletedNotifyAssigneeCheckBox.Text = "Notify the assignee of deletions";
			// 
			// doNotNotifyCauserCheckBox
			// 
			this.doNotNotifyCauserCheckBox.Location = new System.Drawing.Point(16, 212);
			this.doNotNotifyCauserCheckBox.Name = "doNotNotifyCauserCheckBox";
			this.doNotNotifyCauserCheckBox.Size = new System.Drawing.Size(440, 20);
			this.doNotNotifyCauserCheckBox.Text = "Do not notify the person who made the change";
			// 
			// mailGroupBox
			// 
			this.mailGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.mailFormatComboBox, this.label2, this.smtpServerTextBox,
				this.smtpRequiresAuthCheckBox, this.label3, this.smtpUserIdTextBox,
				this.label4, this.smtpPasswordTextBox, this.label5, this.smtpFromEmailTextBox});
			this.mailGroupBox.Location = new System.Drawing.Point(8, 238);
			this.mailGroupBox.Name = "mailGroupBox";
			this.mailGroupBox.Size = new System.Drawing.Size(456, 180);
			this.mailGroupBox.TabStop = false;
			this.mailGroupBox.Text = "Mail";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(116, 16);
			this.label1.Text = "Mail format:";
			// 
			// mailFormatComboBox
			// 
			this.mailFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mailFormatComboBox.Items.AddRange(new object[] {"Text", "Html"});
			this.mailFormatComboBox.Location = new System.Drawing.Point(130, 19);
			this.mailFormatComboBox.Name = "mailFormatComboBox";
			this.mailFormatComboBox.Size = new System.Drawing.Size(120, 21);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(116, 16);
			this.label2.Text = "SMTP server:";
			// 
			// smtpServerTextBox
			// 
			this.smtpServerTextBox.Location = new System.Drawing.Point(130, 45);
			this.smtpServerTextBox.Name = "smtpServerTextBox";
			this.smtpServerTextBox.Size = new System.Drawing.Size(310, 20);
			// 
			// smtpRequiresAuthCheckBox
			// 
			this.smtpRequiresAuthCheckBox.Location = new System.Drawing.Point(130, 71);
			this.smtpRequiresAuthCheckBox.Name = "smtpRequiresAuthCheckBox";
			this.smtpRequiresAuthCheckBox.Size = new System.Drawing.Size(310, 20);
			this.smtpRequiresAuthCheckBox.Text = "The server requires authentication";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 100);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(116, 16);
			this.label3.Text = "User:";
			// 
			// smtpUserIdTextBox
			// 
			this.smtpUserIdTextBox.Location = new System.Drawing.Point(130, 97);
			this.smtpUserIdTextBox.Name = "smtpUserIdTextBox";
			this.smtpUserIdTextBox.Size = new System.Drawing.Size(150, 20);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(10, 126);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(116, 16);
			this.label4.Text = "Password:";
			// 
			// smtpPasswordTextBox
			// 
			this.smtpPasswordTextBox.Location = new System.Drawing.Point(130, 123);
			this.smtpPasswordTextBox.Name = "smtpPasswordTextBox";
			this.smtpPasswordTextBox.PasswordChar = '*';
			this.smtpPasswordTextBox.Size = new System.Drawing.Size(150, 20);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(10, 152);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(116, 16);
			this.label5.Text = "From address:";
			// 
			// smtpFromEmailTextBox
			// 
			this.smtpFromEmailTextBox.Location = new System.Drawing.Point(130, 149);
			this.smtpFromEmailTextBox.Name = "smtpFromEmailTextBox";
			this.smtpFromEmailTextBox.Size = new System.Drawing.Size(310, 20);
			// 
			// includeWebLinkCheckBox
			// 
			this.includeWebLinkCheckBox.Location = new System.Drawing.Point(16, 426);
			this.includeWebLinkCheckBox.Name = "includeWebLinkCheckBox";
			this.includeWebLinkCheckBox.Size = new System.Drawing.Size(440, 20);
			this.includeWebLinkCheckBox.Text = "Include a web link to the item in each message";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 455);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(116, 16);
			this.label6.Text = "Web link base URL:";
			// 
			// webLinkBaseURLTextBox
			// 
			this.webLinkBaseURLTextBox.Location = new System.Drawing.Point(138, 452);
			this.webLinkBaseURLTextBox.Name = "webLinkBaseURLTextBox";
			this.webLinkBaseURLTextBox.Size = new System.Drawing.Size(326, 20);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(308, 486);
			this.okButton.Name = "okButton";
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(389, 486);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "&Cancel";
			// 
			// NotificationServicesForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(472, 521);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.defectsGroupBox, this.featuresGroupBox, this.doNotNotifyCauserCheckBox, this.mailGroupBox,
				this.includeWebLinkCheckBox, this.label6, this.webLinkBaseURLTextBox, this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NotificationServicesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Email Notifications";
			this.Load += new System.EventHandler(this.NotificationServicesForm_Load);
			this.defectsGroupBox.ResumeLayout(false);
			this.featuresGroupBox.ResumeLayout(false);
			this.mailGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Load runs before the form is first shown, so the controls never show their designer
		/// defaults.
		/// </summary>
		private void NotificationServicesForm_Load(object sender, System.EventArgs e)
		{
			// The settings are read afresh each time the form loads, so it shows what was last
			// written and not edits that were cancelled.
			settings = new NotificationSettingsHandler().GetNotificationSettings();
			defectCreatedNotifyReportedByCheckBox.Checked = settings.DefectCreatedNotifyReportedBy;
			defectCreatedNotifyAssigneeCheckBox.Checked = settings.DefectCreatedNotifyAssignee;
			defectChangedNotifyReportedByCheckBox.Checked = settings.DefectChangedNotifyReportedBy;
			defectChangedNotifyAssigneeCheckBox.Checked = settings.DefectChangedNotifyAssignee;
			defectDeletedNotifyReportedByCheckBox.Checked = settings.DefectDeletedNotifyReportedBy;
			defectDeletedNotifyAssigneeCheckBox.Checked = settings.DefectDeletedNotifyAssignee;
			featureCreatedNotifyRequestedByCheckBox.Checked = settings.FeatureCreatedNotifyRequestedBy;
			featureCreatedNotifyAssigneeCheckBox.Checked = settings.FeatureCreatedNotifyAssignee;
			featureChangedNotifyRequestedByCheckBox.Checked = settings.FeatureChangedNotifyRequestedBy;
			featureChangedNotifyAssigneeCheckBox.Checked = settings.FeatureChangedNotifyAssignee;
			featureDeletedNotifyRequestedByCheckBox.Checked = settings.FeatureDeletedNotifyRequestedBy;
			featureDeletedNotifyAssigneeCheckBox.Checked = settings.FeatureDeletedNotifyAssignee;
			doNotNotifyCauserCheckBox.Checked = settings.DoNotNotifyCauser;
			smtpRequiresAuthCheckBox.Checked = settings.SmtpRequiresAuth;
			includeWebLinkCheckBox.Checked = settings.IncludeWebLink;
			// The combo's item order, Text at 0 and Html at 1, is read as the numeric MessageType
			// value, so the enum and the item list must keep the same order. For example, a stored
			// value of 1 selects Html. Setting SelectedIndex outside 0 to 1 throws.
			mailFormatComboBox.SelectedIndex = (int)settings.mailFormat;
			smtpServerTextBox.Text = settings.SmtpServer;
			smtpUserIdTextBox.Text = settings.SmtpUserId;
			smtpPasswordTextBox.Text = settings.SmtpPassword;
			smtpFromEmailTextBox.Text = settings.SmtpFromEmail;
			webLinkBaseURLTextBox.Text = settings.WebLinkBaseURL;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Each control goes back to the property it was loaded from, in the same order as in
			// Load, so a new setting needs a line in both handlers.
			settings.DefectCreatedNotifyReportedBy = defectCreatedNotifyReportedByCheckBox.Checked;
			settings.DefectCreatedNotifyAssignee = defectCreatedNotifyAssigneeCheckBox.Checked;
			settings.DefectChangedNotifyReportedBy = defectChangedNotifyReportedByCheckBox.Checked;
			settings.DefectChangedNotifyAssignee = defectChangedNotifyAssigneeCheckBox.Checked;
			settings.DefectDeletedNotifyReportedBy = defectDeletedNotifyReportedByCheckBox.Checked;
			settings.DefectDeletedNotifyAssignee = defectDeletedNotifyAssigneeCheckBox.Checked;
			settings.FeatureCreatedNotifyRequestedBy = featureCreatedNotifyRequestedByCheckBox.Checked;
			settings.FeatureCreatedNotifyAssignee = featureCreatedNotifyAssigneeCheckBox.Checked;
			settings.FeatureChangedNotifyRequestedBy = featureChangedNotifyRequestedByCheckBox.Checked;
			settings.FeatureChangedNotifyAssignee = featureChangedNotifyAssigneeCheckBox.Checked;
			settings.FeatureDeletedNotifyRequestedBy = featureDeletedNotifyRequestedByCheckBox.Checked;
			settings.FeatureDeletedNotifyAssignee = featureDeletedNotifyAssigneeCheckBox.Checked;
			settings.DoNotNotifyCauser = doNotNotifyCauserCheckBox.Checked;
			settings.SmtpRequiresAuth = smtpRequiresAuthCheckBox.Checked;
			settings.IncludeWebLink = includeWebLinkCheckBox.Checked;
			// Reverses the Load mapping: the selected index becomes the MessageType value, so Html
			// at index 1 is stored as 1.
			settings.mailFormat = (MessageType)mailFormatComboBox.SelectedIndex;
			settings.SmtpServer = smtpServerTextBox.Text;
			settings.SmtpUserId = smtpUserIdTextBox.Text;
			settings.SmtpPassword = smtpPasswordTextBox.Text;
			settings.SmtpFromEmail = smtpFromEmailTextBox.Text;
			settings.WebLinkBaseURL = webLinkBaseURLTextBox.Text;
			// The handler encrypts the password as it writes it.
			new NotificationSettingsHandler().UpdateNotificationSettings(settings);
			// okButton has no DialogResult of its own, so the form closes only here, after the
			// write returns. If UpdateNotificationSettings throws, this line is skipped and the
			// form is not closed by it.
			DialogResult = DialogResult.OK;
		}
	}
}
