/*
 * A list of track rows tied to one grid, with a filter choosing which rows the grid shows and
 * tab-separated save and load. Changes reach the grid only through Refresh.
 */
using App.Media.Rows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace App.Media.Lists
{
	public class BoundItemList: List<TrackRow>
	{
		DataGridView grid;
		public Predicate<TrackRow> Filter = _row => true;

		public BoundItemList(ref DataGridView _grid)
		{
			grid = _grid;
		}

		public void Refresh()
		{
			// FindAll binds a new list, so grid indexes match this list only while the filter
			// passes every row.
			this.grid.DataSource = this.FindAll(this.Filter);
		}

		public void Save(string _path)
		{
			// One line per row: selected flag, name, start, end, comment.
			File.WriteAllLines(_path, this.ConvertAll(_row => string.Join("\t", _row.IsSelected, _row.Name, _row.StartTime, _row.EndTime, _row.Comment)));
		}

		public void Load(string _path)
		{
			this.Clear();
			foreach (string line in File.ReadAllLines(_path))
			{
				string[] values = line.Split('\t');
				// Each line needs five fields and a flag that bool.Parse accepts, such as True or
				// False; a line with fewer fields throws.
				this.Add(new TrackRow { IsSelected = bool.Parse(values[0]), Name = values[1], StartTime = values[2], EndTime = values[3], Comment = values[4] });
			}
			this.Refresh();
		}
	}
}
