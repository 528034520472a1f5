using System.Data;
using System.Windows.Forms;
using TalmeTix.Common.Utilities;
using Xunit;

namespace TalmeTix.OnTime.Tests
{
	/// <summary>
	/// Exercises the controls without showing a form.
	/// </summary>
	public class ControlsTests
	{
		[Fact]
		public void DataTreeViewBuildsProjectTreeUnderRootAndRestoresState()
		{
			DataTable projects = new DataTable();
			projects.Columns.Add("ProjectId", typeof(int));
			projects.Columns.Add("ParentId", typeof(int));
			projects.Columns.Add("Name", typeof(string));
			// The child row comes before its parent, so the tree build must not depend on row
			// order.
			projects.Rows.Add(new object[] { 2, 1, "Child" });
			projects.Rows.Add(new object[] { 1, 0, "Top" });
			// Parent 9 has no row. The root still has two children, so a row with an unknown
			// parent is placed under the root.
			projects.Rows.Add(new object[] { 3, 9, "Parent hidden" });

			DataTreeView tree = new DataTreeView();
			tree.DataTableSource = projects;
			tree.ShowRootParent = true;
			tree.RootNodeText = "All Projects";
			tree.DataParentField = "ParentId";
			tree.DataTagField = "ProjectId";
			tree.DataTextField = "Name";
			tree.RefreshDataTree();

			Assert.Single(tree.Nodes);
			TreeNode root = tree.Nodes[0];
			Assert.Equal(0, (int)root.Tag);
			Assert.Equal("All Projects", root.Text);
			Assert.Equal(2, root.Nodes.Count);
			// Sibling order is not asserted, so the node is picked by its text.
			TreeNode top = root.Nodes[0].Text == "Top" ? root.Nodes[0] : root.Nodes[1];
			Assert.Equal(1, (int)top.Tag);
			Assert.Equal(2, (int)top.Nodes[0].Tag);

			// A new user's saved state is empty.
			tree.SetTreeState("");
			tree.SelectedNode = root;
			root.Expand();
			string state = tree.GetTreeState();
			root.Collapse();
			tree.SetTreeState(state);
			Assert.True(root.IsExpanded);
		}

		[Fact]
		public void ColumnOrderListViewKeepsOrdersAndWidthsAndIgnoresUnsaved()
		{
			ColumnOrderListView list = new ColumnOrderListView();
			list.View = View.Details;
			list.Columns.Add("A", 50, HorizontalAlignment.Left);
			list.Columns.Add("B", 60, HorizontalAlignment.Left);
			list.Columns.Add("C", 70, HorizontalAlignment.Left);

			// Null stands for settings never saved; the columns keep their own order.
			list.SetColumnOrders(null);
			list.SetColumnWidths(null);
			Assert.Equal(new int[] { 0, 1, 2 }, list.GetColumnOrders());

			list.SetColumnOrders(new int[] { 2, 0, 1 });
			list.SetColumnWidths(new int[] { 10, 20, 30 });
			Assert.Equal(new int[] { 2, 0, 1 }, list.GetColumnOrders());
			Assert.Equal(new int[] { 10, 20, 30 }, list.GetColumnWidths());
		}
	}
}
