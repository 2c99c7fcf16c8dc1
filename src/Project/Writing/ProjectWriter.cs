/*
 * Writes a project XML file for the exported clips. The constructor deletes any old file and
 * writes the header; Write then emits the media items, the clip extents, four selector extents and
 * the aspect-ratio settings, and closes the stream. Callers fill MediaItems and Clips between the
 * two calls. Write can run only once because it closes the writer, and MediaItems needs at least
 * one item because its first entry chooses the settings.
 */
using App.Clips.Xml;
using App.Extents;
using App.Media.Models;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace App.Project.Writing
{
	class ProjectWriter
	{

		StreamWriter writer;
		/// <summary>
		/// Extent ids are handed out from 1 during Write.
		/// </summary>
		int nextId = 1;

		public List<MediaItem> MediaItems = new List<MediaItem>();

		public List<VideoClip> Clips = new List<VideoClip>();

		private string header =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Project name=""clip"" themeId=""0"" version=""65538"" templateID=""SimpleProjectTemplate"">";
		private string footer =
@"</Project>";

		/// <summary>
		/// Used when the first media item is wider than 4:3; it sets a 16:9 aspect ratio and audio
		/// ducking mixes.
		/// </summary>
		private string wideSettings =
@"
  <BoundPlaceholders>
    <BoundPlaceholder placeholderID=""SingleExtentView"" extentID=""0"" />
    <BoundPlaceholder placeholderID=""Main"" extentID=""1"" />
    <BoundPlaceholder placeholderID=""SoundTrack"" extentID=""2"" />
    <BoundPlaceholder placeholderID=""Text"" extentID=""4"" />
    <BoundPlaceholder placeholderID=""Narration"" extentID=""3"" />
  </BoundPlaceholders>
  <BoundProperties>
    <BoundPropertyFloatSet Name=""AspectRatio"">
      <BoundPropertyFloatElement Value=""1.7777776718139648"" />
    </BoundPropertyFloatSet>
    <BoundPropertyFloat Name=""DuckedNarrationAndSoundTrackMix"" Value=""0.5"" />
    <BoundPropertyFloat Name=""DuckedVideoAndNarrationMix"" Value=""0"" />
    <BoundPropertyFloat Name=""DuckedVideoAndSoundTrackMix"" Value=""0"" />
    <BoundPropertyFloat Name=""SoundTrackMix"" Value=""0"" />
  </BoundProperties>
  <ThemeOperationLog themeID=""0"">
    <MonolithicThemeOperations />
  </ThemeOperationLog>
  <AudioDuckingProperties emphasisPlaceholderID=""Narration"" />
";

		/// <summary>
		/// Used for 4:3 or narrower frames; it sets a 4:3 aspect ratio and only the sound track
		/// mix.
		/// </summary>
		private string standardSettings =
@"
  <BoundPlaceholders>
    <BoundPlaceholder placeholderID=""SingleExtentView"" extentID=""0"" />
    <BoundPlaceholder placeholderID=""Main"" extentID=""1"" />
    <BoundPlaceholder placeholderID=""SoundTrack"" extentID=""2"" />
    <BoundPlaceholder placeholderID=""Text"" extentID=""4"" />
    <BoundPlaceholder placeholderID=""Narration"" extentID=""3"" />
  </BoundPlaceholders>
  <BoundProperties>
    <BoundPropertyFloatSet Name=""AspectRatio"" >
      <BoundPropertyFloatElement Value=""1.3333332538604736"" />
    </BoundPropertyFloatSet>
    <BoundPropertyFloat Name=""SoundTrackMix"" Value=""0"" />
  </BoundProperties>
  <ThemeOperationLog themeID=""0"">
    <MonolithicThemeOperations />
  </ThemeOperationLog >
";
		public ProjectWriter(string _path)
		{
			if (File.Exists(_path))
			{
				File.Delete(_path);
			}
			// The encoding matches the utf-8 declared in the header; the writer stays open until
			// Write closes it.
			this.writer = new StreamWriter(_path, true, Encoding.GetEncoding("UTF-8"));
			// The header ends with a newline so the body starts on its own line.
			this.writer.Write(header+"\n");
		}

		/// <summary>
		/// Main, SoundTrack, Narration and Text take the ids 1 to 4, so the clips take 5 on.
		/// </summary>
		public void Write()
		{
			int mainId = nextId;
			nextId += 4;
			this.writer.Write("  <MediaItems>");
			foreach (MediaItem item in this.MediaItems)
			{
				this.writer.Write("\r\n    " + item.ToXml());
			}
			this.writer.Write("\r\n  </MediaItems>\r\n  <Extents>");
			foreach (VideoClip clip in this.Clips)
			{
				// Ids are given to the clips here, before the selectors that list them are built.
				clip.ExtentId = nextId++;
				this.writer.Write(clip.ToXml());
			}
			for (int id = mainId; id < mainId + 4; id++)
			{
				// Only the first selector lists the clips; the other three get empty lists and
				// primaryTrack false. With three clips, the clips take 5 to 7 and selector 1 lists
				// all three.
				this.writer.Write(new ExtentSelector(id).ToXml(id == mainId ? this.Clips : new List<VideoClip>()));
			}
			// Reads MediaItems[0], so an empty list throws here.
			this.writer.Write("  </Extents>" + (this.MediaItems[0].IsWide ? wideSettings : standardSettings) + footer);
			// Closing flushes the buffered text to the file.
			this.writer.Close();
		}

	}
}
