/*
 * Shows one tab per entry of ProductInfoArray, which the caller must assign before the form loads,
 * because the Load handler reads its length. Each tab is labelled by whether the product is
 * related and whether it qualifies for a free upgrade. The tab holds the product description as
 * rich text, or as plain text when it is not valid RTF. Clicked links are opened only when they
 * are absolute http, https or mailto addresses.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics;

	/// <summary>
	/// Summary description for NewUpdatesForm.
	/// </summary>
	public class NewUpdatesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl mainTabControl;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button closeButton;

		/// <summary>
		/// Read in NewUpdatesForm_Load, so it must be assigned before the form is shown.
		/// </summary>
		public AppUpdaterService.ProductInfo[] ProductInfoArray;
		public int SelectedProductIndex;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NewUpdatesForm()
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewUpdatesForm));
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.closeButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTabControl
            // 
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(520, 390);
            this.mainTabControl.TabIndex = 0;
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.mainTabControl_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 346);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(520, 44);
            this.panel1.TabIndex = 1;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.closeButton.Location = new System.Drawing.Point(432, 12);
            this.closeButton.Name = "closeButton";
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "&Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // NewUpdatesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(520, 390);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mainTabControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NewUpdatesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OnTime Product Update: New Updates Available";
            this.Load += new System.EventHandler(this.NewUpdatesForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			// Cancel is the only result this form sets.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void NewUpdatesForm_Load(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TabPage[] tabs = new TabPage[this.ProductInfoArray.Length];

			for(int i = 0; i < this.ProductInfoArray.Length; i++)
			{
				tabs[i] = new TabPage();
				
				// Related products get a "Free Upgrade" or "For-Fee Upgrade" label depending on
				// QualifiesForFreeUpgrade; unrelated ones are labelled "Product Promotion".
				if (this.ProductInfoArray[i].IsRelated == true)
				{
					if (this.ProductInfoArray[i].QualifiesForFreeUpgrade == true)
						tabs[i].Text = "Free Upgrade";
					else
						tabs[i].Text = "For-Fee Upgrade";
				}
				else
					tabs[i].Text = "Product Promotion";


				System.Windows.Forms.RichTextBox richTextBox = new RichTextBox();
				richTextBox.DetectUrls = true;
				// DetectUrls makes URLs in the description clickable, and the handler decides
				// which of them are opened.
				richTextBox.LinkClicked += new LinkClickedEventHandler(this.richTextBox_LinkClicked);
				richTextBox.Dock = DockStyle.Fill;


				try
				{
					// Assigning text that is not valid RTF to Rtf throws, and the catch then shows
					// the same description as plain text.
					richTextBox.Rtf =  this.ProductInfoArray[i].ProductDescription;
				}
				catch
				{
					richTextBox.Text =  this.ProductInfoArray[i].ProductDescription;
				}

                tabs[i].Controls.Add(richTextBox);
			}

			// All tabs are added in one call, in array order, so the tab index matches the
			// ProductInfoArray index.
			this.mainTabControl.Controls.AddRange(tabs);

			this.RefreshControls();
		}

		private void mainTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.RefreshControls();
		}

		private void RefreshControls()
		{

		}

		private void richTextBox_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			Uri linkUri;
			// Links that are relative, cannot be parsed, or use any other scheme, such as file,
			// are ignored without a message.
			if (Uri.TryCreate(e.LinkText, UriKind.Absolute, out linkUri)
				&& (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps || linkUri.Scheme == Uri.UriSchemeMailto))
			{
				UIUtils.Open(linkUri.AbsoluteUri);
			}
		}
	}
}
