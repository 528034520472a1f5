using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using TalmeTix.OnTime.UserInterface.AppUpdaterService;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class WebServicesTests
	{
		private static readonly XNamespace Ns = "http://talmetix.example/webservices/";

		private static AppSettings UseProxy(string address)
		{
			AppSettings settings = new AppSettings();
			settings.RegistrationInfo.CompanyName = "Acme";
			settings.RegistrationInfo.ContactFirst = "Ann";
			settings.RegistrationInfo.ContactLast = "Lee";
			settings.RegistrationInfo.ContactEmail = "ann@acme.example";
			settings.UseProxyForWebServices = true;
			settings.ProxyServer = address;
			AppDomain.CurrentDomain.SetData("AppSettings", settings);
			return settings;
		}

		[Fact]
		public void FeedbackOfEachTypeReachesTheServiceThroughTheProxy()
		{
			using (WebServices web = new WebServices("<versions/>"))
			{
				UseProxy(web.Address);
				foreach (int type in new int[] {FeedbackType.Comment, FeedbackType.DefectReport, FeedbackType.FeatureSuggestion})
				{
					FeedbackForm form = new FeedbackForm();
					form.FeedbackType = type;
					FormDriver driver = new FormDriver().Then(delegate
					{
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
			string versions = "<versions>"
				+ "<product name='ontime' version='2.5'><ProductName>2.5</ProductName></product>"
				+ "<product name='ontime' version='3.0.0'><ProductName>3.0</ProductName></product>"
				+ "<product name='ontime' version='3.1' freeFrom='3.0'><ProductName>3.1</ProductName><ProductDescription>{\\rtf1 Fixes for 3.0}</ProductDescription></product>"
				+ "<product name='ontime' version='4.0' freeFrom='3.5'><ProductName>4.0</ProductName><ProductDescription>All new</ProductDescription></product>"
				+ "<product name='other' version='9.0'><ProductName>9.0</ProductName></product></versions>";
			using (WebServices web = new WebServices(versions))
			{
				// The calls OnTimeApplication.CheckForUpdates makes.
				AppSettings appSettings = UseProxy(web.Address);
				AppUpdater appUpdater = new AppUpdater();
				appUpdater.Proxy = new WebProxy(appSettings.ProxyServer);
				ProductInfo[] products = appUpdater.GetNewVersionInfo("ontime", OnTimeConstants.CurrentWinProductVersion.ToString(), "", "us-eg");
				NewUpdatesForm verForm = new NewUpdatesForm();
				verForm.ProductInfoArray = products;
				new FormDriver().Then(delegate
				{
					TabControl tabs = FormDriver.Field<TabControl>(verForm, "mainTabControl");
					Assert.Equal(new[] {"Free Upgrade", "For-Fee Upgrade"}, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
					Assert.Equal(new[] {"Fixes for 3.0", "All new"}, tabs.TabPages.Cast<TabPage>().Select(t => t.Controls[0].Text.Trim()));
					FormDriver.Click(verForm, "closeButton");
				}).Run(verForm);

				File.WriteAllText(Path.Combine(web.DataFolder, "versions.xml"), versions.Replace("'3.1'", "'1.1'").Replace("'4.0'", "'2.0'"));
				Assert.Null(appUpdater.GetNewVersionInfo("ontime", OnTimeConstants.CurrentWinProductVersion.ToString(), "", "us-eg"));
			}
		}
	}
}
