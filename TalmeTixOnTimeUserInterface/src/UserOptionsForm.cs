/*
 * Edits the signed-in user's fonts, project list and defaults for new items, together with the
 * program-wide update check and proxy options. Load takes the user and the application settings
 * out of named AppDomain data slots, keeps them in fields, and copies their values into the
 * controls. The font buttons change only label text. Nothing is written until OK, which copies the
 * controls back into the same two objects, updates the user in the database, serializes the
 * settings and closes the dialog. Cancel closes without touching either object.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.Common.Utilities;
	using TalmeTix.OnTime.DataLayer;
	using TalmeTix.OnTime.Settings;

	/// <summary>
	/// The signed-in user's fonts, project list and defaults for new items, and the program's
	/// update check and proxy. OK saves both the user and the settings file.
	/// </summary>
	public class UserOptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label projectTreeFontLabel;
		private System.Windows.Forms.Button projectTreeFontButton;
		private System.Windows.Forms.Label defectListFontLabel;
		private System.Windows.Forms.Button defectListFontButton;
		private System.Windows.Forms.Label featureListFontLabel;
		private System.Windows.Forms.Button featureListFontButton;
		private System.Windows.Forms.ComboBox statusComboBox;
		private System.Windows.Forms.ComboBox priorityComboBox;
		private System.Windows.Forms.ComboBox severityComboBox;
		private System.Windows.Forms.ComboBox defectContactComboBox;
		private System.Windows.Forms.ComboBox featureContactComboBox;
		private System.Windows.Forms.TextBox buildNumberTextBox;
		private System.Windows.Forms.TextBox proxyServerTextBox;
		private System.Windows.Forms.CheckBox showInactiveProjectsCheckBox;
		private System.Windows.Forms.CheckBox checkForNewVersionCheckBox;
		private System.Windows.Forms.CheckBox useProxyCheckBox;
		private System.Windows.Forms.GroupBox fontsGroupBox;
		private System.Windows.Forms.GroupBox defaultsGroupBox;
		private System.Windows.Forms.GroupBox programGroupBox;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private User currentUser;
		private AppSettings appSettings;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserOptionsForm()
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.projectTreeFontLabel = new System.Windows.Forms.Label();
			this.projectTreeFontButton = new System.Windows.Forms.Button();
			this.defectListFontLabel = new System.Windows.Forms.Label();
			this.defectListFontButton = new System.Windows.Forms.Button();
			this.featureListFontLabel = new System.Windows.Forms.Label();
			this.featureListFontButton = new System.Windows.Forms.Button();
			this.statusComboBox = new System.Windows.Forms.ComboBox();
			this.priorityComboBox = new System.Windows.Forms.ComboBox();
			this.severityComboBox = new System.Windows.Forms.ComboBox();
			this.defectContactComboBox = new System.Windows.Forms.ComboBox();
			this.featureContactComboBox = new System.Windows.Forms.ComboBox();
			this.buildNumberTextBox = new System.Windows.Forms.TextBox();
			this.proxyServerTextBox = new System.Windows.Forms.TextBox();
			this.showInactiveProjectsCheckBox = new System.Windows.Forms.CheckBox();
			this.checkForNewVersionCheckBox = new System.Windows.Forms.CheckBox();
			this.useProxyCheckBox = new System.Windows.Forms.CheckBox();
			this.fontsGroupBox = new System.Windows.Forms.GroupBox();
			this.defaultsGroupBox = new System.Windows.Forms.GroupBox();
			this.programGroupBox = new System.Windows.Forms.GroupBox();
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.fontsGroupBox.SuspendLayout();
			this.defaultsGroupBox.SuspendLayout();
			this.programGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// fontsGroupBox
			// 
			this.fontsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.projectTreeFontLabel, this.projectTreeFontButton, this.label2, this.defectListFontLabel, this.defectListFontButton, this.label3, this.featureListFontLabel, this.featureListFontButton});
			this.fontsGroupBox.Location = new System.Drawing.Point(8, 8);
			this.fontsGroupBox.Name = "fontsGroupBox";
			this.fontsGroupBox.Size = new System.Drawing.Size(456, 104);
			this.fontsGroupBox.TabStop = false;
			this.fontsGroupBox.Text = "Fonts";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.Text = "Project tree:";
			// 
			// projectTreeFontLabel
			// 
			this.projectTreeFontLabel.Location = new System.Drawing.Point(110, 22);
			this.projectTreeFontLabel.Name = "projectTreeFontLabel";
			this.projectTreeFontLabel.Size = new System.Drawing.Size(252, 16);
			// 
			// projectTreeFontButton
			// 
			this.projectTreeFontButton.Location = new System.Drawing.Point(370, 18);
			this.projectTreeFontButton.Name = "projectTreeFontButton";
			this.projectTreeFontButton.Text = "Change...";
			this.projectTreeFontButton.Click += new System.EventHandler(this.projectTreeFontButton_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.Text = "Defect list:";
			// 
			// defectListFontLabel
			// 
			this.defectListFontLabel.Location = new System.Drawing.Point(110, 50);
			this.defectListFontLabel.Name = "defectListFontLabel";
			this.defectListFontLabel.Size = new System.Drawing.Size(252, 16);
			// 
			// defectListFontButton
			// 
			this.defectListFontButton.Location = new System.Drawing.Point(370, 46);
			this.defectListFontButton.Name = "defectListFontButton";
			this.defectListFontButton.Text = "Change...";
			this.defectListFontButton.Click += new System.EventHandler(this.defectListFontButton_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 78);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.Text = "Feature list:";
			// 
			// featureListFontLabel
			// 
			this.featureListFontLabel.Location = new System.Drawing.Point(110, 78);
			this.featureListFontLabel.Name = "featureListFontLabel";
			this.featureListFontLabel.Size = new System.Drawing.Size(252, 16);
			// 
			// featureListFontButton
			// 
			this.featureListFontButton.Location = new System.Drawing.Point(370, 74);
			this.featureListFontButton.Name = "featureListFontButton";
			this.featureListFontButton.Text = "Change...";
			this.featureListFontButton.Click += new System.EventHandler(this.featureListFontButton_Click);
			// 
			// showInactiveProjectsCheckBox
			// 
			this.showInactiveProjectsCheckBox.Location = new System.Drawing.Point(16, 118);
			this.showInactiveProjectsCheckBox.Name = "showInactiveProjectsCheckBox";
			this.showInactiveProjectsCheckBox.Size = new System.Drawing.Size(300, 20);
			this.showInactiveProjectsCheckBox.Text = "Show inactive projects";
			// 
			// defaultsGroupBox
			// 
			this.defaultsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label4, this.statusComboBox, this.label5, this.priorityComboBox, this.label6, this.severityComboBox,
				this.label7, this.buildNumberTextBox, this.label8, this.defectContactComboBox, this.label9, this.featureContactComboBox});
			this.defaultsGroupBox.Location = new System.Drawing.Point(8, 144);
			this.defaultsGroupBox.Name = "defaultsGroupBox";
			this.defaultsGroupBox.Size = new System.Drawing.Size(456, 184);
			this.defaultsGroupBox.TabStop = false;
			this.defaultsGroupBox.Text = "Defaults for new defects and features";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(10, 25);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(130, 16);
			this.label4.Text = "Status:";
			// 
			// statusComboBox
			// 
			this.statusComboBox.DisplayMember = "Name";
			this.statusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.statusComboBox.Location = new System.Drawing.Point(150, 22);
			this.statusComboBox.Name = "statusComboBox";
			this.statusComboBox.Size = new System.Drawing.Size(200, 21);
			this.statusComboBox.ValueMember = "StatusTypeId";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(10, 51);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(130, 16);
			this.label5.Text = "Priority:";
			// 
			// priorityComboBox
			// 
			this.priorityComboBox.DisplayMember = "Name";
			this.priorityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.priorityComboBox.Location = new System.Drawing.Point(150, 48);
			this.priorityComboBox.Name = "priorityComboBox";
			this.priorityComboBox.Size = new System.Drawing.Size(200, 21);
			this.priorityComboBox.ValueMember = "PriorityTypeId";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(10, 77);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(130, 16);
			this.label6.Text = "Severity:";
			// 
			// severityComboBox
			// 
			this.severityComboBox.DisplayMember = "Name";
			this.severityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.severityComboBox.Location = new System.Drawing.Point(150, 74);
			this.severityComboBox.Name = "severityComboBox";
			this.severityComboBox.Size = new System.Drawing.Size(200, 21);
			this.severityComboBox.ValueMember = "SeverityTypeId";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(10, 103);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(130, 16);
			this.label7.Text = "Build number:";
			// 
			// buildNumberTextBox
			// 
			this.buildNumberTextBox.Location = new System.Drawing.Point(150, 100);
			this.buildNumberTextBox.Name = "buildNumberTextBox";
			this.buildNumberTextBox.Size = new System.Drawing.Size(200, 20);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(10, 129);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(130, 16);
			this.label8.Text = "Defect e-mail contact:";
			// 
			// defectContactComboBox
			// 
			this.defectContactComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.defectContactComboBox.Items.AddRange(new object[] {"Assigned To", "Reported By"});
			this.defectContactComboBox.Location = new System.Drawing.Point(150, 126);
			this.defectContactComboBox.Name = "defectContactComboBox";
			this.defectContactComboBox.Size = new System.Drawing.Size(200, 21);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(10, 155);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(130, 16);
			this.label9.Text = "Feature e-mail contact:";
			// 
			// featureContactComboBox
			// 
			this.featureContactComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.featureContactComboBox.Items.AddRange(new object[] {"Assigned To", "Requested By"});
			this.featureContactComboBox.Location = new System.Drawing.Point(150, 152);
			this.featureContactComboBox.Name = "featureContactComboBox";
			this.featureContactComboBox.Size = new System.Drawing.Size(200, 21);
			// 
			// programGroupBox
			// 
			this.programGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.checkForNewVersionCheckBox, this.useProxyCheckBox, this.label10, this.proxyServerTextBox});
			this.programGroupBox.Location = new System.Drawing.Point(8, 336);
			this.programGroupBox.Name = "programGroupBox";
			this.programGroupBox.Size = new System.Drawing.Size(456, 100);
			this.programGroupBox.TabStop = false;
			this.programGroupBox.Text = "Program";
			// 
			// checkForNewVersionCheckBox
			// 
			this.checkForNewVersionCheckBox.Location = new System.Drawing.Point(10, 18);
			this.checkForNewVersionCheckBox.Name = "checkForNewVersionCheckBox";
			this.checkForNewVersionCheckBox.Size = new System.Drawing.Size(300, 20);
			this.checkForNewVersionCheckBox.Text = "Check for a new version at start";
			// 
			// useProxyCheckBox
			// 
			this.useProxyCheckBox.Location = new System.Drawing.Point(10, 44);
			this.useProxyCheckBox.Name = "useProxyCheckBox";
			this.useProxyCheckBox.Size = new System.Drawing.Size(300, 20);
			this.useProxyCheckBox.Text = "Use a proxy server for web services";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(10, 73);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(130, 16);
			this.label10.Text = "Proxy server:";
			// 
			// proxyServerTextBox
			// 
			this.proxyServerTextBox.Location = new System.Drawing.Point(150, 70);
			this.proxyServerTextBox.Name = "proxyServerTextBox";
			this.proxyServerTextBox.Size = new System.Drawing.Size(290, 20);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(308, 448);
			this.okButton.Name = "okButton";
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(389, 448);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "&Cancel";
			// 
			// UserOptionsForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(472, 483);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.fontsGroupBox, this.showInactiveProjectsCheckBox, this.defaultsGroupBox, this.programGroupBox,
				this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "User Options";
			this.Load += new System.EventHandler(this.UserOptionsForm_Load);
			this.fontsGroupBox.ResumeLayout(false);
			this.defaultsGroupBox.ResumeLayout(false);
			this.programGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void UserOptionsForm_Load(object sender, System.EventArgs e)
		{
			// Both slots must be filled before the form loads. A wrong type makes the cast throw,
			// and an empty user slot gives null, which fails at the Settings read below.
			currentUser = (User)AppDomain.CurrentDomain.GetData("CurrentUser");
			appSettings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			UserSettings settings = currentUser.Settings;

			projectTreeFontLabel.Text = settings.AppearanceSettings.ProjectTreeFont;
			defectListFontLabel.Text = settings.AppearanceSettings.DefectListFont;
			featureListFontLabel.Text = settings.AppearanceSettings.FeatureListFont;
			showInactiveProjectsCheckBox.Checked = settings.ShowInactiveProjects;

			// Each type list is bound and then the saved id is selected; see FillTypes for the
			// ordering.
			FillTypes(statusComboBox, new StatusTypes().GetAllDataSet(), settings.DefaultSettings.StatusTypeId);
			FillTypes(priorityComboBox, new PriorityTypes().GetAllDataSet(), settings.DefaultSettings.PriorityTypeId);
			FillTypes(severityComboBox, new SeverityTypes().GetAllDataSet(), settings.DefaultSettings.SeverityTypeId);
			buildNumberTextBox.Text = settings.DefaultSettings.BuildNumber;
			// The enum's underlying value is used as the item index, so 0 selects "Assigned To"
			// and 1 the second item. A value outside the item count makes SelectedIndex throw
			// ArgumentOutOfRangeException.
			defectContactComboBox.SelectedIndex = (int)settings.DefaultSettings.DefaultDefectEmailContact;
			featureContactComboBox.SelectedIndex = (int)settings.DefaultSettings.DefaultFeatureEmailContact;

			checkForNewVersionCheckBox.Checked = appSettings.CheckForNewVersion;
			useProxyCheckBox.Checked = appSettings.UseProxyForWebServices;
			proxyServerTextBox.Text = appSettings.ProxyServer;
		}

		private static void FillTypes(ComboBox comboBox, DataSet types, int selectedId)
		{
			// Sorting the default view before binding makes the list show rows in DisplayOrder.
			// SelectedValue is set only after the DataSource, because before binding there are no
			// rows to match the id against.
			types.Tables[0].DefaultView.Sort = "DisplayOrder";
			comboBox.DataSource = types.Tables[0].DefaultView;
			comboBox.SelectedValue = selectedId;
		}

		/// <summary>
		/// The chosen type's id, or 0 when none is chosen.
		/// </summary>
		private static int SelectedId(ComboBox comboBox)
		{
			// SelectedValue is the bound ValueMember column, such as StatusTypeId, so the unboxing
			// cast needs that column to hold int. An empty type table leaves nothing selected, and
			// the result is 0.
			return comboBox.SelectedValue == null ? 0 : (int)comboBox.SelectedValue;
		}

		/// <summary>
		/// Lets the user pick a font; the label holds it as text until OK.
		/// </summary>
		private void ChooseFont(Label fontLabel)
		{
			// The font round-trips through its text form: the dialog opens on the label's current
			// font, and cancelling leaves the label unchanged.
			fontDialog.Font = Utils.StringToFont(fontLabel.Text);
			if (fontDialog.ShowDialog() == DialogResult.OK)
				fontLabel.Text = Utils.FontToString(fontDialog.Font);
		}

		private void projectTreeFontButton_Click(object sender, System.EventArgs e)
		{
			ChooseFont(projectTreeFontLabel);
		}

		private void defectListFontButton_Click(object sender, System.EventArgs e)
		{
			ChooseFont(defectListFontLabel);
		}

		private void featureListFontButton_Click(object sender, System.EventArgs e)
		{
			ChooseFont(featureListFontLabel);
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The main window holds the same user object and applies the changes on OK.
			UserSettings settings = currentUser.Settings;
			// Each value here mirrors one read in Load, so a setting added there needs a matching
			// write here.
			settings.AppearanceSettings.ProjectTreeFont = projectTreeFontLabel.Text;
			settings.AppearanceSettings.DefectListFont = defectListFontLabel.Text;
			settings.AppearanceSettings.FeatureListFont = featureListFontLabel.Text;
			settings.ShowInactiveProjects = showInactiveProjectsCheckBox.Checked;
			settings.DefaultSettings.StatusTypeId = SelectedId(statusComboBox);
			settings.DefaultSettings.PriorityTypeId = SelectedId(priorityComboBox);
			settings.DefaultSettings.SeverityTypeId = SelectedId(severityComboBox);
			settings.DefaultSettings.BuildNumber = buildNumberTextBox.Text;
			// The reverse of the Load mapping: the item index becomes the enum value, so "Reported
			// By" at index 1 becomes enum value 1.
			settings.DefaultSettings.DefaultDefectEmailContact = (DefectContacts)defectContactComboBox.SelectedIndex;
			settings.DefaultSettings.DefaultFeatureEmailContact = (FeatureContacts)featureContactComboBox.SelectedIndex;
			// The user is saved before the settings file. If UpdateUser throws, the settings are
			// not serialized and the dialog stays open, because DialogResult is not yet set.
			new Users().UpdateUser(currentUser);

			appSettings.CheckForNewVersion = checkForNewVersionCheckBox.Checked;
			appSettings.UseProxyForWebServices = useProxyCheckBox.Checked;
			// The proxy text is stored as typed, whether or not the proxy box is checked.
			appSettings.ProxyServer = proxyServerTextBox.Text;
			appSettings.Serialize();
			// The OK button has no DialogResult of its own, so only this line closes the form,
			// after both saves succeed.
			DialogResult = DialogResult.OK;
		}
	}
}
