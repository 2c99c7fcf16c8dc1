using System.ComponentModel;

namespace App.Media.Rows
{
	public  class TrackRow: INotifyPropertyChanged
	{
		private bool isSelected;
		private string name;
		private string startTime;
		private string endTime;
		private string comment;



		/// <summary>
		/// Stays null until a handler subscribes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
