using System;

namespace App.Extents
{
	public class ExtentSelector
	{
		private string template = "\r\n    <ExtentSelector extentID=\"${id}\" gapBefore=\"0\" primaryTrack=\"true\">\r\n      <Effects />\r\n      <Transitions />\r\n      <BoundProperties />\r\n      ${ExtentRefs}\r\n    </ExtentSelector>\r\n";

		public ExtentSelector(int _id)
		{
			// Only ${id} is filled in; ${ExtentRefs} remains in the template as placeholder text.
			this.template = this.template.Replace("${id}",_id.ToString());
		}

	}
}
