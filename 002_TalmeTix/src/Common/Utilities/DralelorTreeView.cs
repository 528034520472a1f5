using System;

namespace TalmeTix.Common.Utilities
{
	public class DralelorTreeView : System.Windows.Forms.TreeView
	{
		public DralelorTreeView()
		{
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
			int currentNode = int.Parse( state.Substring( 0, state.IndexOf( ";" ) ) );
			state = state.Remove( 0, state.IndexOf( ";" ) + 1  );
			System.Collections.Hashtable nodeNames = new System.Collections.Hashtable();
			foreach ( string node in state.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) )
			{
				string[] parts = node.Split( new char[] { '-' } );
				int newIndex = int.Parse( parts[0] );
				bool expanded = bool.Parse( parts[1] );
				nodeNames.Add( newIndex, expanded );
			}
			foreach ( System.Windows.Forms.TreeNode node in this.Nodes )
			{
				int index = (int)node.Tag;
				if ( nodeNames.Contains ( index ) )
				{
					bool expanded = (bool)nodeNames[index];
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
				if ( index == currentNode )
				{
					this.SelectedNode = node;
				}
			}
		}
	}
}
