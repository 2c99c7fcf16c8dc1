/*
 * Renders an extent selector element that lists clips by their extent ids. The constructor fixes
 * the selector's own id, and ToXml fills the list, so each clip needs its ExtentId before ToXml
 * runs.
 */
using App.Clips.Xml;
using System.Collections.Generic;

namespace App.Extents
{
	public class ExtentSelector
	{
		private string template = "\r\n    <ExtentSelector extentID=\"${id}\" gapBefore=\"0\" primaryTrack=\"true\">\r\n      <Effects />\r\n      <Transitions />\r\n      <BoundProperties />\r\n      ${ExtentRefs}\r\n    </ExtentSelector>\r\n";

		public ExtentSelector(int _id)
		{
			// Only ${id} is filled in; ToXml fills ${ExtentRefs}.
			this.template = this.template.Replace("${id}",_id.ToString());
		}

		public string ToXml(List<VideoClip> _clips)
		{
			string refs = "<ExtentRefs />";
			if (_clips.Count > 0)
			{
				refs = "<ExtentRefs>";
				foreach (VideoClip clip in _clips)
				{
					refs += "\r\n        <ExtentRef id=\"" + clip.ExtentId + "\" />";
				}
				refs += "\r\n      </ExtentRefs>";
			}
			// With no clips the element gets an empty ExtentRefs and primaryTrack becomes false;
			// with any clip it stays true.
			return this.template.Replace("${ExtentRefs}", refs).Replace("primaryTrack=\"true\"", "primaryTrack=\"" + (_clips.Count > 0 ? "true" : "false") + "\"");
		}

	}
}
