using System;
using System.Windows.Forms;

namespace TalmeTix.WinControls
{
	/// <summary>
	/// Menu entry that can carry a related datum object for its handler.
	/// </summary>
	public class DataMenuItem : System.Windows.Forms.MenuItem
	{
		//Some menu items need a reference to a datum object. Use Tag to store this...
		public object Tag = null;

		public DataMenuItem(string text, System.EventHandler handler)
			: base(text, handler )
		{
		}
	}
}
