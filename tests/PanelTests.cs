/*
 * Checks the menu's panels through typed scripts: the Products page and its two address buttons,
 * the Videos carousel of three panels 3 units apart, swipes that slide it, and the lines written
 * when a video plays. ToVideos swipes the menu from x 560 to 400 in 0.1 s, waits 6 s and presses
 * Videos; Videos adds the given lines and splits the output at each show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
	static readonly string[] ToVideos = Play.Flick(560, 100, 400, 100, .1f).Concat(new[] { "wait 6", "press Videos", "wait .1" }).ToArray();

	static string[] Videos(params string[] lines) { return Play.Shows(Play.Lines(ToVideos.Concat(lines).ToArray())); }

	[Fact]
	public void TheShopAndTheWebsiteOpenTheirAddresses()
	{
		string[] shows = Play.Shows(Play.Lines(Play.Flick(300, 100, 520, 100, .1f).Concat(new[] { "wait 8", "press Products", "show", "press Shop", "press Back", "show", "press Website" }).ToArray()));
		Assert.Contains("analytics: Start/HomeScreen/Products", shows[0]);
		Assert.Contains("[Shop]\n[Back]", shows[1]);
		Assert.DoesNotContain("Item1", shows[1]);
		Assert.Contains("analytics: Start/Internet/OpenProducts\nopen: http://m.shop.example/Products/", shows[1]);
		Assert.Contains("[Products]", shows[2]);
		Assert.DoesNotContain("[Shop]", shows[2]);
		Assert.EndsWith("open: http://unity3d.com/\n", shows[2]);
	}

	[Fact]
	public void TheVideosShowAsACarouselAndTheMenuComesBack()
	{
		string[] shows = Videos("show", "key Escape", "show");
		Assert.Contains("analytics: Start/HomeScreen/Videos", shows[0]);
		// Before any swipe the carousel stands with Video3 at -3, Video1 at 0 and Video2 at 3, and
		// Video1's Play1 button is listed under it.
		Assert.Contains("Video1 at (0.00, 0.00, 0.00) turned (0.00, 0.00, 0.00) size (3.00, 2.00, 1.00)\n[Play1]\nVideo2 at (3.00, 0.00, 0.00)", shows[1]);
		Assert.Contains("Video3 at (-3.00, 0.00, 0.00)", shows[1]);
		Assert.DoesNotContain("Item1", shows[1]);
		Assert.DoesNotContain("[Website]", shows[1]);
		Assert.Contains("Item1 at (3.00, 0.00, 0.00)", shows[2]);
		Assert.DoesNotContain("Video1", shows[2]);
		Assert.False(Camera.main.orthographic);
	}

	/// <summary>
	/// From the start of -3, 0, 3 for Video3, Video1, Video2, the 700 to 300 swipe moves each by
	/// +3, and Video2, pushed to 6, goes to -3; the 300 to 700 swipe moves each by -3, and Video3,
	/// pushed to -6, goes to 3.
	/// </summary>
	[Theory]
	[InlineData(700, 300, "Video1 at (3.00", "Video2 at (-3.00", "Video3 at (0.00")]
	[InlineData(300, 700, "Video1 at (-3.00", "Video2 at (0.00", "Video3 at (3.00")]
	public void ASwipeSlidesOnePanelOverAndMovesTheOneOutOfViewToTheOtherEnd(float from, float to, params string[] slid)
	{
		string[] shows = Videos(Play.Flick(from, 300, to, 300, .1f).Concat(new[] { "wait 1", "show" }).ToArray());
		foreach (string panel in slid)
			Assert.Contains(panel, shows[1]);
	}

	[Fact]
	public void ASwipeDuringASlideIsIgnored()
	{
		string[] swipe = Play.Flick(700, 300, 300, 300, .1f);
		// The second swipe starts 0.1 s after the first ends, yet the result is that of one 700 to
		// 300 swipe, so the second moved nothing.
		string[] shows = Videos(swipe.Concat(new[] { "wait .1" }).Concat(swipe).Concat(new[] { "wait 1", "show" }).ToArray());
		Assert.Contains("Video3 at (0.00", shows[1]);
		Assert.Contains("Video1 at (3.00", shows[1]);
	}

	[Fact]
	public void EachPlayLogsItsReturnOnce()
	{
		string output = string.Join("", Videos("press Play1", "press Play2", "press Play3", "key Escape", "key Escape", "press Videos", "press Play1").Concat(Play.Flick(700, 300, 300, 300, .1f)).Concat(Play.Flick(700, 300, 300, 300, .1f)));
		// Only the analytics lines naming VideoPlay and the movie lines are kept, in the order
		// printed.
		string[] lines = output.Split('\n').Where(l => l.Contains("VideoPlay") || l.StartsWith("movie")).ToArray();
		Assert.Equal(new[] {
			"analytics: Start/VideoPlay/ClickNash", "movie: http://videos.example/promo/nash_vid.mp4",
			"analytics: Start/VideoPlay/ReturnFromNash", "analytics: Start/VideoPlay/ClickIzzo", "movie: http://videos.example/promo/izzo_vid.mp4",
			"analytics: Start/VideoPlay/ReturnFromIzzo", "analytics: Start/VideoPlay/ClickShaq", "movie: http://videos.example/promo/shaq_vid.mp4",
			"analytics: Start/VideoPlay/ReturnFromShaq",
			"analytics: Start/VideoPlay/ClickNash", "movie: http://videos.example/promo/nash_vid.mp4" }, lines);
	}
}
