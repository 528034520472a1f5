using System;
using System.Data;

namespace TalmeTix.Common.Utilities
{
	public class DataTreeView : System.Windows.Forms.TreeView
	{
		private DataTable dataTableSource;
		private bool showRootParent;
		private string rootNodeText = "";
		private string dataParentField = "";
		private string dataTagField = "";
		private string dataTextField = "";
		private bool refreshing;

		public DataTreeView()
		{
		}

		/// <summary>
		/// The rows the tree shows; RefreshDataTree builds the nodes from them.
		/// </summary>
		public DataTable DataTableSource
		{
			get{return dataTableSource;}
			set{dataTableSource=value;}
		}
		/// <summary>
		/// Puts every node under one root node with the text RootNodeText and the tag 0.
		/// </summary>
		public bool ShowRootParent
		{
			get{return showRootParent;}
			set{showRootParent=value;}
		}
		public string RootNodeText
		{
			get{return rootNodeText;}
			set{rootNodeText=value;}
		}
		/// <summary>
		/// The int column holding the tag of a row's parent; 0, or a tag no row has, puts the
		/// row at the top.
		/// </summary>
		public string DataParentField
		{
			get{return dataParentField;}
			set{dataParentField=value;}
		}
		/// <summary>
		/// The int column each node's Tag is taken from, boxed.
		/// </summary>
		public string DataTagField
		{
			get{return dataTagField;}
			set{dataTagField=value;}
		}
		public string DataTextField
		{
			get{return dataTextField;}
			set{dataTextField=value;}
		}

		/// <summary>
		/// Rebuilds the nodes from DataTableSource, then selects the node of the tag that was
		/// selected, or the first top node when that tag is gone.
		/// </summary>
		public void RefreshDataTree()
		{
			object selected = SelectedNode == null ? null : SelectedNode.Tag;
			Nodes.Clear();
			System.Windows.Forms.TreeNodeCollection top = Nodes;
			if (showRootParent)
			{
				System.Windows.Forms.TreeNode root = new System.Windows.Forms.TreeNode(rootNodeText);
				root.Tag = 0;
				Nodes.Add(root);
				top = root.Nodes;
			}
			if (dataTableSource == null)
			{
				SelectAfterRefresh(null);
				return;
			}

			System.Collections.Hashtable nodes = new System.Collections.Hashtable();
			foreach (DataRow row in dataTableSource.Rows)
			{
				System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(row[dataTextField].ToString());
				node.Tag = Convert.ToInt32(row[dataTagField]);
				nodes[node.Tag] = node;
			}
			foreach (DataRow row in dataTableSource.Rows)
			{
				System.Windows.Forms.TreeNode node = (System.Windows.Forms.TreeNode)nodes[Convert.ToInt32(row[dataTagField])];
				System.Windows.Forms.TreeNode parent = (System.Windows.Forms.TreeNode)nodes[Convert.ToInt32(row[dataParentField])];
				if (parent != null && parent != node)
					parent.Nodes.Add(node);
				else
					top.Add(node);
			}
			SelectAfterRefresh(selected == null ? null : (System.Windows.Forms.TreeNode)nodes[selected]);
		}

		// Mono's SelectedNode goes on returning a node that Nodes.Clear removed. No AfterSelect
		// is raised for this selection: the caller sets the expansion state after the rebuild.
		private void SelectAfterRefresh(System.Windows.Forms.TreeNode kept)
		{
			refreshing = true;
			SelectedNode = kept != null ? kept : (Nodes.Count > 0 ? Nodes[0] : null);
			refreshing = false;
		}

		protected override void OnAfterSelect(System.Windows.Forms.TreeViewEventArgs e)
		{
			if (!refreshing)
				base.OnAfterSelect(e);
		}

		/// <summary>
		/// Writes the selected tag, then each top-level node's tag and expanded flag, e.g.
		/// "5;5-True;7-False;". Needs a selected node and non-null tags.
		/// </summary>
		public string GetTreeState()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.Append( SelectedNode.Tag.ToString() );
			s.Append( ";" );
			foreach ( System.Windows.Forms.TreeNode node in Nodes )
			{
				s.Append( node.Tag.ToString() );
				s.Append( "-" );
				s.Append( node.IsExpanded.ToString() );
				s.Append( ";" );
			}
			return s.ToString();
		}


		/// <summary>
		/// Reads GetTreeState output. Tags must be non-negative ints, since '-' splits fields; a
		/// repeated tag makes Add throw.
		/// </summary>
		public void SetTreeState( string state )
		{
			// A user who has saved no state yet has an empty one.
			if ( state == null || state.IndexOf( ";" ) < 0 )
			{
				return;
			}
			int selectedTag = int.Parse( state.Substring( 0, state.IndexOf( ";" ) ) );
			state = state.Remove( 0, state.IndexOf( ";" ) + 1  );
			System.Collections.Hashtable expandedStates = new System.Collections.Hashtable();
			foreach ( string node in state.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) )
			{
				string[] parts = node.Split( new char[] { '-' } );
				int tag = int.Parse( parts[0] );
				bool expanded = bool.Parse( parts[1] );
				expandedStates.Add( tag, expanded );
			}
			foreach ( System.Windows.Forms.TreeNode node in this.Nodes )
			{
				int tag = (int)node.Tag;
				if ( expandedStates.Contains ( tag ) )
				{
					bool expanded = (bool)expandedStates[tag];
					if ( expanded )
					{
						node.Expand();
					}
					else
					{
						node.Collapse();
					}
				}
				// Only top-level nodes can be reselected.
				if ( tag == selectedTag )
				{
					this.SelectedNode = node;
				}
			}
		}
	}
}
