/*
 * Checks how AppSettings and UserSettings are written and read back. AppSettings is saved to a
 * temp file, or with no path to OnTime.config in the program folder. The tests show that the
 * connection string is stored encrypted but read back in plain text, that a file which cannot be
 * parsed gives defaults, and that the first trial run sets a lasting expiry date. UserSettings is
 * turned into a string and back, and fonts are kept as strings through Utils.
 */
using System;
using System.Drawing;
using System.IO;
using TalmeTix.Common.Utilities;
using TalmeTix.OnTime.Settings;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class SettingsTests
	{
		private static string TempFile()
		{
			// Format "N" writes the Guid as 32 hex digits with no dashes, so each call gives a new
			// name.
			return Path.Combine(Path.GetTempPath(), "OnTime" + Guid.NewGuid().ToString("N") + ".config");
		}

		[Fact]
		public void ConnectionStringAndDemoKeyAreStoredEncryptedAndReadBack()
		{
			string file = TempFile();
			AppSettings settings = new AppSettings();
			settings.ConString = "server=127.0.0.1;database=OnTime;uid=sa;pwd=";
			settings.DemoKey = "Y";
			settings.Serialize(file);

			string text = File.ReadAllText(file);
			Assert.DoesNotContain("127.0.0.1", text);
			// The file holds EncryptedConString, while ConString still reads back in plain text.
			Assert.Contains(settings.EncryptedConString, text);

			AppSettings read = AppSettings.Deserialize(file);
			Assert.Equal("server=127.0.0.1;database=OnTime;uid=sa;pwd=", read.ConString);
			// DemoKey "Y" is read back as a first trial run.
			Assert.True(read.DemoFirstRun);
		}

		[Fact]
		public void ClearTextConnectionStringIsAccepted()
		{
			string file = TempFile();
			AppSettings settings = new AppSettings();
			settings.Serialize(file);
			// An empty ConString is written as the empty element <ConString />; swapping in plain
			// text shows unencrypted values are still read.
			string text = File.ReadAllText(file).Replace("<ConString />", "<ConString>server=db;database=Bugs</ConString>");
			File.WriteAllText(file, text);

			Assert.Equal("server=db;database=Bugs", AppSettings.Deserialize(file).ConString);
		}

		[Fact]
		public void MissingOrBrokenFileGivesDefaults()
		{
			string file = TempFile();
			File.WriteAllText(file, "<not settings");
			AppSettings read = AppSettings.Deserialize(file);
			Assert.Equal("", read.ConString);
			Assert.False(read.DemoFirstRun);
			// Defaults: an empty connection string, no trial first run, and update checks on.
			Assert.True(read.CheckForNewVersion);
		}

		[Fact]
		public void TrialFirstRunFixesExpiryThirtyDaysOutAndKeepsIt()
		{
			AppSettings fresh = new AppSettings();
			fresh.DemoKey = "Y";
			// Serialize with no path writes OnTime.config in the program folder, which the finally
			// block deletes.
			fresh.Serialize();
			try
			{
				// GetProductExpiration takes the settings from the AppDomain slot "AppSettings".
				AppDomain.CurrentDomain.SetData("AppSettings", AppSettings.Deserialize());
				Assert.Equal(DateTime.Today.AddDays(30), OnTimeApplication.GetProductExpiration());

				// A later run reads the saved end and does not start the trial again.
				AppSettings later = AppSettings.Deserialize();
				// The first call saved the expiry and cleared the first-run flag, so the date is
				// not moved on a second start.
				Assert.False(later.DemoFirstRun);
				AppDomain.CurrentDomain.SetData("AppSettings", later);
				Assert.Equal(DateTime.Today.AddDays(30), OnTimeApplication.GetProductExpiration());
			}
			finally
			{
				File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OnTime.config"));
			}
		}

		[Fact]
		public void UserSettingsRoundTripWithFonts()
		{
			UserSettings settings = new UserSettings();
			settings.AppearanceSettings.DefectListFont = Utils.FontToString(new Font("DejaVu Sans", 11F, FontStyle.Bold | FontStyle.Italic));
			settings.ShowInactiveProjects = false;
			settings.DefaultSettings.DefaultDefectEmailContact = DefectContacts.ReportedBy;
			settings.WindowSettings.MainWindow.ProjectTreeViewState = "3;0-True;";
			settings.WindowSettings.MainWindow.DefectsListViewColumnSettings.ColumnOrderArray = new int[] { 2, 0, 1 };

			UserSettings read = UserSettings.DeSerialize(settings.Serialize());

			Font font = Utils.StringToFont(read.AppearanceSettings.DefectListFont);
			Assert.Equal(11F, font.Size);
			Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
			// The tree font is never set; its default size must survive the round trip too.
			Assert.Equal(Utils.StringToFont(settings.AppearanceSettings.ProjectTreeFont).Size, Utils.StringToFont(read.AppearanceSettings.ProjectTreeFont).Size);
			Assert.False(read.ShowInactiveProjects);
			Assert.Equal(DefectContacts.ReportedBy, read.DefaultSettings.DefaultDefectEmailContact);
			Assert.Equal("3;0-True;", read.WindowSettings.MainWindow.ProjectTreeViewState);
			Assert.Equal(new int[] { 2, 0, 1 }, read.WindowSettings.MainWindow.DefectsListViewColumnSettings.ColumnOrderArray);
		}
	}
}
