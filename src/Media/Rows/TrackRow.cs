/*
 * One tag or clip row: a checked flag, a name, start and end times kept as hh:mm:ss strings, and a
 * comment. Every setter raises PropertyChanged with the property's name, even when the value is
 * unchanged, so a bound grid can redraw.
 */
using System.ComponentModel;

namespace App.Media.Rows
{
	public class TrackRow: INotifyPropertyChanged
	{
		private bool isSelected;
		private string name;
		private string startTime;
		private string endTime;
		private string comment;

		public bool IsSelected
		{
			get { return this.isSelected; }
			set { this.isSelected = value; this.Notify("IsSelected"); }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; this.Notify("Name"); }
		}

		public string StartTime
		{
			get { return this.startTime; }
			set { this.startTime = value; this.Notify("StartTime"); }
		}

		public string EndTime
		{
			get { return this.endTime; }
			set { this.endTime = value; this.Notify("EndTime"); }
		}

		public string Comment
		{
			get { return this.comment; }
			set { this.comment = value; this.Notify("Comment"); }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void Notify(string _property)
		{
			// Raises nothing when no handler is attached.
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_property));
		}
	}
}
