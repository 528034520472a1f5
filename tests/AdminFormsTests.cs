using System.Windows.Forms;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class AdminFormsTests
	{
		[Fact]
		public void AboutBoxShowsTheVersionAndClosesWithOk()
		{
			string version = null;
			FormDriver driver = new FormDriver().Then(delegate
			{
				About about = FormDriver.Find<About>();
				version = FormDriver.Field<Label>(about, "versionLabel").Text;
				FormDriver.Click(about, "okButton");
			});

			Assert.Equal(DialogResult.OK, driver.Run(new About()));
			Assert.Contains(OnTimeConstants.CurrentWinProductVersion, version);
		}
	}
}
