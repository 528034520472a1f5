using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using TalmeTix.OnTime.UserInterface;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// The main window as the program opens it after login (settings and user from
	/// TestDatabase.Use()), shown without a modal loop so that a test can click its menus and
	/// toolbar buttons; dialogs they open are driven with a FormDriver around the click.
	/// </summary>
	public class MainWindow : IDisposable
	{
		public readonly MainForm Form;

		public MainWindow(string database = TestDatabase.Name)
		{
			TestDatabase.Use(database);
			Form = new MainForm();
			Form.Show();
			Application.DoEvents();
		}

		public T Field<T>(string name)
		{
			return FormDriver.Field<T>(Form, name);
		}

		public void Menu(string menuItem)
		{
			Field<MenuItem>(menuItem).PerformClick();
			Application.DoEvents();
		}

		public void ToolBar(string toolBar, string button)
		{
			// A click flips a toggle button before the ButtonClick event, as Mono's mouse handling does.
			ToolBarButton clicked = Field<ToolBarButton>(button);
			if (clicked.Style == ToolBarButtonStyle.ToggleButton)
				clicked.Pushed = !clicked.Pushed;
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Field<ToolBar>(toolBar), new object[] { new ToolBarButtonClickEventArgs(clicked) });
			Application.DoEvents();
		}

		/// <summary>Runs code that opens dialogs, driving them with the driver's queued steps.</summary>
		public void Drive(FormDriver driver, Action action)
		{
			driver.Run(delegate { action(); return 0; });
		}

		/// <summary>Selects the tree node of a project (0 for "All Projects"), as a click does.</summary>
		public void SelectProject(int projectId)
		{
			TreeView tree = Field<TreeView>("projectsTreeView");
			tree.SelectedNode = FindNode(tree.Nodes, projectId);
			Application.DoEvents();
		}

		public static TreeNode FindNode(TreeNodeCollection nodes, int projectId)
		{
			foreach (TreeNode node in nodes)
			{
				if ((int)node.Tag == projectId)
					return node;
				TreeNode found = FindNode(node.Nodes, projectId);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>The Tags (ids) of the rows a list view shows, in order.</summary>
		public List<int> Ids(string listView)
		{
			List<int> ids = new List<int>();
			foreach (ListViewItem item in Field<ListView>(listView).Items)
				ids.Add((int)item.Tag);
			return ids;
		}

		/// <summary>Selects the row of a list view with this id, as a click does.</summary>
		public void SelectRow(string listView, int id)
		{
			foreach (ListViewItem item in Field<ListView>(listView).Items)
				item.Selected = (int)item.Tag == id;
			Application.DoEvents();
		}

		public void Dispose()
		{
			Form.Close();
			Application.DoEvents();
		}
	}
}
