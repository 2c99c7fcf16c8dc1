/*
 * Builds a browser control showing a page with an embedded YouTube player and links page script
 * with this object in both directions. Script calls Test through window.external because this
 * object is the browser's scripting object, which needs the class to be COM-visible. Once the
 * document loads, the host calls the page's test function. The control is created and laid out
 * here but is not added to any form in this class.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace App.Web
{
	[ComVisible(true)]
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class YouTubePlayerHost
	{
		WebBrowser browser;

		public YouTubePlayerHost()
		{
			this.browser = new WebBrowser();
			this.browser.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
			this.browser.Location = new System.Drawing.Point(218, 303);
			this.browser.MinimumSize = new System.Drawing.Size(20, 20);
			this.browser.Name = "webBrowser1";
			this.browser.Size = new System.Drawing.Size(212, 127);
			this.browser.TabIndex = 14;
			this.browser.AllowWebBrowserDrop = false;
			this.browser.IsWebBrowserContextMenuEnabled = false;
			this.browser.WebBrowserShortcutsEnabled = false;
			// Exposes this object's public methods to page script as window.external.
			this.browser.ObjectForScripting = this;

			int width = 320;
			int height = 180;
			string playerFrame = "<iframe id=\"myytplayer\" width=\"" + width + "\" height=\"" + height + "\" src=\"https://www.youtube.com/v/o0kc1Xe6ltQ?enablejsapi=1&version=3&playerapiid=myytplayer&color=white&controls=1\" frameborder=\"0\" allowfullscreen></iframe>";
			string script = "\r\n<script>\r\n    function onYouTubePlayerReady(playerId) {\r\n      alert('TEST');\r\n      ytplayer = document.getElementById(\"myytplayer\");\r\n    }\r\nfunction test(message) { alert(message); }\r\nfunction play() {\r\n  //alert('TEST');\r\n  if (ytplayer) {\r\n    ytplayer.playVideo();\r\n  }\r\n}\r\n</script>\r\n";
			// Runs after the page loads and calls its test function with one string, which the
			// page shows in an alert.
			this.browser.DocumentCompleted += (_sender, _e) => this.browser.Document.InvokeScript("test", new object[] { "called from client code" });
			// Setting DocumentText loads the page, and its button calls Test back through
			// window.external.
			this.browser.DocumentText = "<html><head>"+ script + " </head><body>" + playerFrame + "\r\n<div id=\"ytplayer\"></div>\r\n<button onclick=\"window.external.Test('called from script code')\">\r\n            call client code from script code</button>\r\n" 
				+ "</body></html>";
		}

		/// <summary>
		/// Called by the page's button as window.external.Test.
		/// </summary>
		public void Test(string _message)
		{
			MessageBox.Show(_message);
		}


	}
}
