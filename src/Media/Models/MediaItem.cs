/*
 * Describes the source video for a project export, with its frame size and duration, and renders
 * it as a MediaItem XML element. ItemNumber must be set before ToXml, because clips refer to the
 * item by that number.
 */
using System.Globalization;

namespace App.Media.Models
{
	public class MediaItem
	{
		private string itemTemplate = "<MediaItem id=\"${id}\" filePath=\"${path}\" arWidth=\"${width}\" arHeight=\"${height}\" duration=\"${duration}\" songTitle=\"\" songArtist=\"\" songAlbum=\"\" songCopyrightUrl=\"\" songArtistUrl=\"\" songAudioFileUrl=\"\" stabilizationMode=\"0\" mediaItemType=\"1\" />";

		public string FilePath = "";

		private int width;
		private int height;
		private double duration;

		public int ItemNumber;

		public MediaItem(string _path,int _width,int _height,double _duration)
		{
			this.width = _width;
			this.height = _height;
			this.FilePath = _path;
			this.duration = _duration;
		}

		public bool IsWide
		{
			// Wider than 4:3: 1920x1080 gives 5760 > 4320, so wide; 640x480 gives 1920 = 1920, so
			// not wide.
			get { return this.width * 3 > this.height * 4; }
		}

		public string ToXml()
		{
			return this.itemTemplate.Replace("${id}", this.ItemNumber.ToString()).Replace("${path}", this.FilePath).Replace("${width}", this.width.ToString()).Replace("${height}", this.height.ToString()).Replace("${duration}", this.duration.ToString(CultureInfo.InvariantCulture));
		}

	}

}
