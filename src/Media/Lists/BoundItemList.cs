using App.Media.Rows;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App.Media.Lists
{
	public class BoundItemList: List<TrackRow>
	{
		DataGridView grid;

		/// <summary>
		/// The grid reference is copied into the field, so reassigning the caller's variable later
		/// has no effect here.
		/// </summary>
		public BoundItemList(ref System.Windows.Forms.DataGridView _grid)
		{
			grid = _grid;
		}
	}
}
