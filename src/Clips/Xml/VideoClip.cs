/*
 * Renders one video clip as an XML element by filling the placeholders of a fixed template.
 * ProjectWriter sets ExtentId before calling ToXml, so the id is read when the XML is rendered,
 * not when the clip is built.
 */
using App.Media.Models;
using System.Globalization;

namespace App.Clips.Xml
{
	public class VideoClip
	{

		private string clipTemplate = "\r\n    <VideoClip extentID=\"${id}\" gapBefore=\"0\" mediaItemID=\"${mediaItemID}\" inTime=\"${inTime}\" outTime=\"${outTime}\" speed=\"1\" stabilizationMode=\"0\">\r\n      <Effects />\r\n      <Transitions />\r\n      <BoundProperties>\r\n        <BoundPropertyBool Name=\"Mute\" Value=\"false\" />\r\n        <BoundPropertyInt Name=\"rotateStepNinety\" Value=\"0\" />\r\n        <BoundPropertyFloat Name=\"Volume\" Value=\"1\" />\r\n      </BoundProperties>\r\n    </VideoClip>\r\n";

		private double fromTime;
		private double toTime;

		private MediaItem mediaItem;
		public int ExtentId;

		public VideoClip(ref MediaItem _media_item,double _from,double _to )
		{
			this.fromTime = _from;
			this.toTime = _to;
			this.mediaItem = _media_item;
		}

		public string ToXml()
		{
			// Times use the invariant culture, so 12.5 keeps a period as its decimal mark under
			// any locale. The media item's ItemNumber is read here, so it must already be set.
			return this.clipTemplate.Replace("${id}", this.ExtentId.ToString()).Replace("${mediaItemID}", this.mediaItem.ItemNumber.ToString()).Replace("${inTime}", this.fromTime.ToString(CultureInfo.InvariantCulture)).Replace("${outTime}", this.toTime.ToString(CultureInfo.InvariantCulture));
		}

	}
}
