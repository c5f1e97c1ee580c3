/*
 * Plays scripted input through Play.Lines, one command per line such as down, move, up, wait, key,
 * press or show, and checks the text it returns: show lists visible buttons and each item's
 * position, rotation, size and light, while sounds, analytics and errors come as lines of their
 * own. The tests treat Play.Shows index 0 as everything before the first show and each later index
 * as one show's text plus what follows it, and use Play.Last for an object's last listing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Five fingers put down with no wait between them and lifted 0.1 s later, the quick tap the
	/// basketball tests rely on.
	/// </summary>
	static readonly string[] FiveFingerTap = { "down 0 400 300", "down 1 450 300", "down 2 500 300", "down 3 550 300", "down 4 600 300", "wait .1", "up 0", "up 1", "up 2", "up 3", "up 4", "wait .1" };

	[Fact]
	public void StartShowsTheWheelTheFirstTitleAndTheMenuPanel()
	{
		string output = Play.Lines("show");
		Assert.StartsWith("analytics: Start/Load/Load", output);
		Assert.Contains("Item1 at (0.00, 0.00, -3.00) turned (0.00, 0.00, 0.00) size (1.20, 1.20, 1.00) lit 0.50", output);
		Assert.Contains("lit 0.10", Play.Last(output, "Item3"));
		Assert.Contains("[FreeThrow]", output);
		Assert.Contains("[Website]", output);
		foreach (string hidden in new[] { "[Trivia]", "[Quit]", "[MenuButton]", "Video1", "[Play]" })
			Assert.DoesNotContain(hidden, output);
	}

	[Fact]
	public void TheStartAnswersALineItCannotFollow()
	{
		// Each line that cannot be read or carried out gets its own message, and the run goes on
		// to the next line.
		Assert.EndsWith("unknown command: jump 1\ncannot read: down 7 1 1\ncannot read: key Home\nno button Play is shown\n", Play.Lines("jump 1", "down 7 1 1", "key Home", "press Play"));
	}

	[Fact]
	public void ATallScreenShrinksTheFrontObjects()
	{
		// On the tall screen the front item sits at z -2.70 with size 1.08 and depth 0.90, each
		// 0.9 times the usual -3, 1.2 and 1; finally restores 960 by 640 for later tests.
		Screen.width = 640;
		Screen.height = 960;
		try
		{
			Assert.Contains("Item1 at (0.00, 0.00, -2.70) turned (0.00, 0.00, 0.00) size (1.08, 1.08, 0.90)", Play.Lines("show"));
		}
		finally
		{
			Screen.width = 960;
			Screen.height = 640;
		}
	}

	[Fact]
	public void ASwipeSpinsTheWheelOntoAnotherTitle()
	{
		// Section 1 covers the 5 s after the first show, where the title is hidden while the wheel
		// turns and a click sounds; section 2 shows Item2 turned 90 degrees to the front with
		// Trivia.
		string[] shows = Play.Shows(Play.Lines(Play.Flick(400, 100, 560, 100, .1f).Concat(new[] { "wait .5", "show", "wait 5", "show" }).ToArray()));
		Assert.DoesNotContain("[FreeThrow]", shows[1]);
		Assert.Contains("sound: click", shows[1]);
		Assert.Contains("[Trivia]", shows[2]);
		Assert.Contains("Item2 at (0.00, 0.00, -3.00) turned (0.00, 90.00, 0.00) size (1.20, 1.20, 1.00) lit 0.50", shows[2]);
	}

	[Fact]
	public void ATwoFingerSwipeSpinsTheWheelToo()
	{
		string output = Play.Lines("down 0 400 100", "down 1 400 140", "wait .05", "move 0 560 100", "move 1 560 140", "wait .05", "up 0", "up 1", "wait 6", "show");
		Assert.Contains("[Trivia]", output);
	}

	[Fact]
	public void AVerticalSwipeDoesNotSpinTheWheel()
	{
		string output = Play.Lines(Play.Flick(480, 100, 480, 500, .1f).Concat(new[] { "wait 1", "show" }).ToArray());
		Assert.Contains("Item1 at (0.00, 0.00, -3.00) turned (0.00, 0.00, 0.00)", output);
		Assert.Contains("[FreeThrow]", output);
	}

	[Fact]
	public void ADragTurnsTheWheelWithTheFingerAndItSnapsWhenLifted()
	{
		string[] shows = Play.Shows(Play.Lines("down 0 420 320", "wait .1", "move 0 450 320", "wait .5", "move 0 480 320", "wait .5", "show", "up 0", "wait 5", "show"));
		// Midway through the 60-pixel drag the wheel should stand near 345 degrees with Item1 off
		// centre and no title; after lifting it snaps back to 0.
		Assert.Contains("Item1 at (0.77, 0.00, -2.90) turned (0.00, 345.", shows[1]);
		Assert.DoesNotContain("[FreeThrow]", shows[1]);
		Assert.Contains("Item1 at (0.00, 0.00, -3.00) turned (0.00, 0.00, 0.00)", shows[2]);
		Assert.Contains("[FreeThrow]", shows[2]);
	}

	[Fact]
	public void ADragLiftedJustShortOfAFullTurnShowsTheFirstTitle()
	{
		// Dragging right, back to 0.01 pixels short of the start and lifting must not throw and
		// must still land on FreeThrow.
		string output = Play.Lines("down 0 420 320", "wait .1", "move 0 480 320", "wait .1", "move 0 420.01 320", "wait .1", "up 0", "wait .1", "show");
		Assert.DoesNotContain("exception", output);
		Assert.Contains("[FreeThrow]", output);
	}

	[Fact]
	public void AFingerDownBrakesASpin()
	{
		// Both runs share the same flick; only the braked one puts a finger down away from the
		// wheel, and Item1 must end somewhere else.
		string[] spin = Play.Flick(300, 100, 700, 100, .1f).Append("wait .05").ToArray();
		string coasting = Play.Lines(spin.Concat(new[] { "wait .5", "show" }).ToArray());
		string braked = Play.Lines(spin.Concat(new[] { "down 0 100 600", "wait .5", "show" }).ToArray());
		Assert.NotEqual(Play.Last(coasting, "Item1"), Play.Last(braked, "Item1"));
	}

	[Fact]
	public void TheBackKeyOpensTheQuitPromptWhichCancelsOrQuits()
	{
		string[] shows = Play.Shows(Play.Lines("key Escape", "show", "press Cancel", "show", "key Escape", "press Quit", "show"));
		Assert.Contains("[Quit]\n[Cancel]", shows[1]);
		Assert.DoesNotContain("[Cancel]", shows[2]);
		// "[Website]" is nine characters plus its newline, so skipping ten leaves only what
		// followed the listing, a single quit line; the show after Quit adds no section, hence
		// three in all.
		Assert.Equal("quit\n", shows[2].Substring(shows[2].IndexOf("[Website]") + 10));
		Assert.Equal(3, shows.Length);
	}

	[Fact]
	public void TheBackKeyReturnsToTheMenuFromAnotherScreen()
	{
		string output = Play.Lines("press FreeThrow", "key Escape", "show");
		Assert.Contains("[FreeThrow]", output);
		Assert.Contains("Item1", output);
		Assert.DoesNotContain("[Play]", output);
		Assert.DoesNotContain("[Quit]", output);
	}

	[Fact]
	public void FiveFingersRevealTheBasketballWhichTurnsSpinsSlowsAndBrakes()
	{
		string[] fling = { "down 0 430 320", "wait .1", "move 0 460 320", "wait .05", "move 0 500 320", "wait .05", "move 0 530 320", "wait .05", "up 0", "wait .02", "show", "wait .1", "show" };
		string[] rest = { "wait .5", "show" };
		string[] shows = Play.Shows(Play.Lines(FiveFingerTap.Concat(new[] { "show" }).Concat(fling).Concat(new[] { "wait 40", "show" }).Concat(rest)
			.Concat(fling).Concat(new[] { "down 0 100 600", "wait 2", "show" }).Concat(rest).Concat(new[] { "up 0", "wait .1", "press MenuButton", "show" }).ToArray()));
		Assert.Contains("analytics: Start/HomeScreen/EasterEgg", shows[0]);
		Assert.DoesNotContain("Item1", shows[1]);
		Assert.Contains("[MenuButton]", shows[1]);
		// Sections: 1 right after the tap, 2 and 3 during the first fling, 4 after 40 s, 5 half a
		// second later, 6 and 7 during the second fling, 8 after a finger rests 2 s, 9 half a
		// second on, 10 after MenuButton; equal angles mean rest, differing ones spin.
		string[] turned = shows.Select(s => Play.Last(s, "Basketball")).ToArray();
		Assert.Contains("turned (0.00, 0.00, 0.00)", turned[1]);
		Assert.Equal(4, turned.Skip(1).Take(4).Distinct().Count());
		Assert.Equal(turned[4], turned[5]);
		Assert.NotEqual(turned[6], turned[7]);
		Assert.Equal(turned[8], turned[9]);
		Assert.Contains("[FreeThrow]", shows[10]);
		Assert.DoesNotContain("[MenuButton]", shows[10]);
	}

	[Fact]
	public void SlowTapsDoNotRevealTheBasketball()
	{
		// Six single-finger taps 0.2 s apart should leave the menu in place.
		string output = Play.Lines(Enumerable.Range(0, 6).SelectMany(i => new[] { "down 0 100 600", "wait .1", "up 0", "wait .1" }).Concat(new[] { "show" }).ToArray());
		Assert.DoesNotContain("EasterEgg", output);
		Assert.Contains("Item1", output);
	}

	[Theory]
	[InlineData(80f)]
	[InlineData(100f)]
	public void TheWheelSnapsOntoTheNearestItemFromEitherSide(float angle)
	{
		Engine.Reset();
		GameObject wheel = new GameObject("Wheel");
		RotateObject rotator = wheel.AddComponent<RotateObject>();
		rotator.audioSource = wheel.AddComponent<AudioSource>();
		rotator.audioSource.clip = new AudioClip { name = "click" };
		rotator.clicksPerRotation = 4;
		rotator.titles = Enumerable.Range(0, 4).Select(i => new GameObject("Title" + i)).ToArray();
		rotator.menuObjects = rotator.titles;
		rotator.buttonMaterials = new Material[0];
		rotator.ResetMenu();
		// With four clicks per rotation the items sit 90 degrees apart, so 80 and 100 are both
		// nearest 90, and after 180 frames only title 1 is active.
		rotator.RotateBy(angle);
		for (int i = 0; i < 180; i++)
			Engine.Frame();
		Assert.Equal(90f, wheel.transform.localEulerAngles.y, 2);
		Assert.Equal(new[] { false, true, false, false }, rotator.titles.Select(t => t.active));
	}
}
