/*
 * Pairs a start time formatted as hh:mm:ss with a dash separator.
 */
using App.Forms;

namespace App.Display
{
	public class TimeDisplay
	{
		public string FormattedTime;
		public string Separator;
		public TimeDisplay(double _start)
		{
			FormattedTime = MainForm.FormatTime(_start);
			Separator = "-";
		}
	}
}
