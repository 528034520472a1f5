using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class WebServicesTests
	{
		/// <summary>
		/// The elements of the saved feedback XML are in this namespace.
		/// </summary>
		private static readonly XNamespace Ns = "http://talmetix.example/webservices/";

		// The main database's settings, so that mail threads of other tests still find it.
		private static void UseProxy(string address)
		{
			// TestDatabase.Use returns the settings in use, so the changes below apply to them in
			// place.
			AppSettings settings = TestDatabase.Use();
			settings.RegistrationInfo.CompanyName = "Acme";
			settings.RegistrationInfo.ContactFirst = "Ann";
			settings.RegistrationInfo.ContactLast = "Lee";
			settings.RegistrationInfo.ContactEmail = "ann@acme.example";
			settings.UseProxyForWebServices = true;
			settings.ProxyServer = address;
		}

		[Fact]
		public void FeedbackOfEachTypeReachesTheServiceThroughTheProxy()
		{
			using (WebServices web = new WebServices("<versions/>"))
			{
				UseProxy(web.Address);
				// The check below expects these to be sent as 0, 1 and 2, in the sorted order of
				// the saved files.
				foreach (int type in new int[] {FeedbackType.Comment, FeedbackType.DefectReport, FeedbackType.FeatureSuggestion})
				{
					FeedbackForm form = new FeedbackForm();
					form.FeedbackType = type;
					FormDriver driver = new FormDriver().Then(delegate
					{
						// The name is prefilled from the contact's first and last names.
						Assert.Equal("Ann Lee", FormDriver.Field<TextBox>(form, "nameTextBox").Text);
						FormDriver.Field<TextBox>(form, "commentsTextBox").Text = "comments " + type;
						FormDriver.Click(form, "sendButton");
					});
					Assert.Equal(DialogResult.OK, driver.Run(form));
					Assert.Equal(new[] {"Feedback Sent: Thank you. Your feedback has been received."}, driver.MessageBoxes);
				}
				string[] files = Directory.GetFiles(Path.Combine(web.DataFolder, "feedback")).OrderBy(f => f).ToArray();
				Assert.Equal(3, files.Length);
				for (int i = 0; i < 3; i++)
				{
					XElement sent = XElement.Load(files[i]);
					// No product key is registered, so it is sent empty.
					Assert.Equal(new[] {"", i.ToString(), "Acme", "Ann Lee", "ann@acme.example", "comments " + i},
						new[] {"productKey", "feedbackType", "companyName", "contactName", "contactEmail", "comments"}.Select(n => (string)sent.Element(Ns + n)));
				}
			}
		}

		[Fact]
		public void FeedbackWithoutCommentsOrNetworkIsNotSent()
		{
			string address;
			using (WebServices web = new WebServices("<versions/>"))
			{
				address = web.Address;
			}
			UseProxy(address);
			FeedbackForm form = new FeedbackForm();
			form.FeedbackType = 1;
			// Comments of only a space count as empty and are refused before anything is sent.
			form.DefaultComments = " ";
			FormDriver driver = new FormDriver()
				.Then(delegate { FormDriver.Click(form, "sendButton"); })
				.Then(delegate
				{
					FormDriver.Field<TextBox>(form, "commentsTextBox").Text = "It crashed";
					FormDriver.Click(form, "sendButton");
				})
				.Then(delegate { FormDriver.Click(form, "cancelButton"); });
			Assert.Equal(DialogResult.Cancel, driver.Run(form));
			Assert.Equal(2, driver.MessageBoxes.Count);
			Assert.Equal("Send Feedback: Please enter your comments.", driver.MessageBoxes[0]);
			Assert.StartsWith("Network Error: ", driver.MessageBoxes[1]);
		}

		[Fact]
		public void UpdateCheckOffersOnlyNewerVersions()
		{
			// By the expected tabs, 2.5 and 3.0.0 are not newer; 3.1 is free because its freeFrom
			// is 3.0; 4.0 has a fee because its freeFrom is 3.5; and the other product is ignored.
			string versions = "<versions>"
				+ "<product name='ontime' version='2.5'><ProductName>2.5</ProductName></product>"
				+ "<product name='ontime' version='3.0.0'><ProductName>3.0</ProductName></product>"
				+ "<product name='ontime' version='3.1' freeFrom='3.0'><ProductName>3.1</ProductName><ProductDescription>{\\rtf1 Fixes for 3.0}</ProductDescription></product>"
				+ "<product name='ontime' version='4.0' freeFrom='3.5'><ProductName>4.0</ProductName><ProductDescription>All new</ProductDescription></product>"
				+ "<product name='other' version='9.0'><ProductName>9.0</ProductName></product></versions>";
			using (WebServices web = new WebServices(versions))
			{
				UseProxy(web.Address);
				Assert.True(new FormDriver().Then(delegate
				{
					NewUpdatesForm verForm = FormDriver.Find<NewUpdatesForm>();
					TabControl tabs = FormDriver.Field<TabControl>(verForm, "mainTabControl");
					Assert.Equal(new[] {"Free Upgrade", "For-Fee Upgrade"}, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
					// The RTF description of 3.1 is shown as its plain text.
					Assert.Equal(new[] {"Fixes for 3.0", "All new"}, tabs.TabPages.Cast<TabPage>().Select(t => t.Controls[0].Text.Trim()));
					FormDriver.Click(verForm, "closeButton");
				}).Run(() => OnTimeApplication.CheckForUpdates()));

				// With 3.1 and 4.0 rewritten as 1.1 and 2.0, nothing is newer, so CheckForUpdates
				// returns false without opening a form.
				File.WriteAllText(Path.Combine(web.DataFolder, "versions.xml"), versions.Replace("'3.1'", "'1.1'").Replace("'4.0'", "'2.0'"));
				Assert.False(new FormDriver().Run(() => OnTimeApplication.CheckForUpdates()));
			}
		}
	}
}
