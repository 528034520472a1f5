/*
 * Sends comments, a defect report or a feature suggestion to the feedback web service. Before
 * showing the form, the caller sets FeedbackType, which also sets the title, and may set
 * DefaultComments. Load fills the name and e-mail from the registration info in the AppDomain's
 * "AppSettings". Send checks the comments, builds the service client with an optional proxy from
 * the same settings, and sends the product key, type, company and the three fields. Only a true
 * reply closes the form with OK.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.OnTime.Settings;
	using TalmeTix.OnTime.UserInterface.FeedbackService;

	/// <summary>
	/// Sends comments, a defect report or a feature suggestion to the feedback web service.
	/// </summary>
	public class FeedbackForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label emailLabel;
		private System.Windows.Forms.TextBox emailTextBox;
		private System.Windows.Forms.Label commentsLabel;
		private System.Windows.Forms.TextBox commentsTextBox;
		private System.Windows.Forms.Button sendButton;
		private System.Windows.Forms.Button cancelButton;

		// Indexed by the FeedbackType values.
		private static readonly string[] titles = {"Send Comments", "Report a Defect", "Suggest a Feature"};
		/// <summary>
		/// Stays 0 (Comment) unless the property is set, and is sent to the service as it is.
		/// </summary>
		private int feedbackType;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FeedbackForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// One of the FeedbackType values.
		/// </summary>
		public int FeedbackType
		{
			set
			{
				feedbackType = value;
				// The field is set before the lookup. A value outside 0 to 2 is stored, and then
				// IndexOutOfRangeException is thrown.
				this.Text = titles[value];
			}
		}
		public string DefaultComments
		{
			// Load does not touch the comments box, so text set here before showing survives.
			set{commentsTextBox.Text = value;}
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
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.emailLabel = new System.Windows.Forms.Label();
			this.emailTextBox = new System.Windows.Forms.TextBox();
			this.commentsLabel = new System.Windows.Forms.Label();
			this.commentsTextBox = new System.Windows.Forms.TextBox();
			this.sendButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(12, 12);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(72, 20);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "&Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(90, 9);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(298, 20);
			this.nameTextBox.TabIndex = 1;
			// 
			// emailLabel
			// 
			this.emailLabel.Location = new System.Drawing.Point(12, 38);
			this.emailLabel.Name = "emailLabel";
			this.emailLabel.Size = new System.Drawing.Size(72, 20);
			this.emailLabel.TabIndex = 2;
			this.emailLabel.Text = "&E-mail:";
			// 
			// emailTextBox
			// 
			this.emailTextBox.Location = new System.Drawing.Point(90, 35);
			this.emailTextBox.Name = "emailTextBox";
			this.emailTextBox.Size = new System.Drawing.Size(298, 20);
			this.emailTextBox.TabIndex = 3;
			// 
			// commentsLabel
			// 
			this.commentsLabel.Location = new System.Drawing.Point(12, 64);
			this.commentsLabel.Name = "commentsLabel";
			this.commentsLabel.Size = new System.Drawing.Size(100, 16);
			this.commentsLabel.TabIndex = 4;
			this.commentsLabel.Text = "&Comments:";
			// 
			// commentsTextBox
			// 
			this.commentsTextBox.AcceptsReturn = true;
			this.commentsTextBox.Location = new System.Drawing.Point(12, 82);
			this.commentsTextBox.Multiline = true;
			this.commentsTextBox.Name = "commentsTextBox";
			this.commentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.commentsTextBox.Size = new System.Drawing.Size(376, 200);
			this.commentsTextBox.TabIndex = 5;
			// 
			// sendButton
			// 
			this.sendButton.Location = new System.Drawing.Point(232, 294);
			this.sendButton.Name = "sendButton";
			this.sendButton.TabIndex = 6;
			this.sendButton.Text = "&Send";
			this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(313, 294);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Cancel";
			// 
			// FeedbackForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 329);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.sendButton);
			this.Controls.Add(this.commentsTextBox);
			this.Controls.Add(this.commentsLabel);
			this.Controls.Add(this.emailTextBox);
			this.Controls.Add(this.emailLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.nameLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FeedbackForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Send Comments";
			this.Load += new System.EventHandler(this.FeedbackForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FeedbackForm_Load(object sender, System.EventArgs e)
		{
			RegistrationInfo info = ((AppSettings)AppDomain.CurrentDomain.GetData("AppSettings")).RegistrationInfo;
			// Trim drops the joining space when a part is empty. First "Ann" and last "" give
			// "Ann".
			nameTextBox.Text = (info.ContactFirst + " " + info.ContactLast).Trim();
			emailTextBox.Text = info.ContactEmail;
		}

		private void sendButton_Click(object sender, System.EventArgs e)
		{
			// Comments of only spaces count as empty, and the form stays open.
			if (commentsTextBox.Text.Trim() == "")
			{
				MessageBox.Show("Please enter your comments.", "Send Feedback");
				return;
			}
			AppSettings appSettings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			Feedback feedback = new Feedback();
			// Without this the client uses its default connection settings.
			if (appSettings.UseProxyForWebServices)
			{
				feedback.Proxy = new System.Net.WebProxy(appSettings.ProxyServer);
			}
			try
			{
				if (feedback.SendFeedback(appSettings.RegistrationInfo.ProductKey, feedbackType, appSettings.RegistrationInfo.CompanyName,
					nameTextBox.Text, emailTextBox.Text, commentsTextBox.Text))
				{
					MessageBox.Show("Thank you. Your feedback has been received.", "Feedback Sent");
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					// The form stays open, so the user can try again.
					MessageBox.Show("Your feedback was not received.", "Feedback Not Sent");
				}
			}
			catch
			{
				// Any exception from the call gets this message, and the form stays open.
				MessageBox.Show("There is a network problem at this time.  Make sure you are connected to the internet and try sending your feedback later.", "Network Error");
			}
		}
	}
}
