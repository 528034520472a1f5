using System.Windows.Forms;
using TalmeTix.OnTime.UserInterface;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	public class EditDialogTests
	{
		[Fact]
		public void InputBoxReturnsTypedTextOrDefaultOnCancel()
		{
			string text = null;
			FormDriver driver = new FormDriver().Then(delegate
			{
				SingleInputForm form = FormDriver.Find<SingleInputForm>();
				FormDriver.Field<TextBox>(form, "inputTextBox").Text = "Typed";
				FormDriver.Click(form, "okButton");
			});
			Assert.Equal(DialogResult.OK, driver.Run(() => UIUtils.InputBox("Title", "Header", "Name:", "Default", out text)));
			Assert.Equal("Typed", text);

			driver = new FormDriver().Then(delegate
			{
				SingleInputForm form = FormDriver.Find<SingleInputForm>();
				FormDriver.Field<TextBox>(form, "inputTextBox").Text = "Typed";
				FormDriver.Click(form, "cancelButton");
			});
			Assert.Equal(DialogResult.Cancel, driver.Run(() => UIUtils.InputBox("Title", "Header", "Name:", "Default", out text)));
			Assert.Equal("Default", text);
		}
	}
}
