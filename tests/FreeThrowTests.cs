/*
 * Drives the free-throw game through Play with typed commands (press, wait, touch down, move and
 * up, show) and checks the printed text: the rules panel, the countdown, scoring, misses, rim
 * hits, ball lifetime, the turning hoop and the end of a round. Round puts ToGame, which opens the
 * game from the menu, ahead of each script. Shows cuts the output at each show, so part 0 holds
 * what came before the first show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FreeThrowTests
{
	static readonly string[] ToGame = { "press FreeThrow", "press Play", "wait .1" };
	/// <summary>
	/// Finger down at (480, 192), moved after 0.1 s to (480, 405), which is 213 pixels along y with
	/// x unchanged, and lifted 0.1 s later; the miss and rim tests change only the end point.
	/// </summary>
	static readonly string[] Basket = Play.Flick(480, 192, 480, 405);

	static string Round(params string[] lines) { return Play.Lines(ToGame.Concat(lines).ToArray()); }

	[Fact]
	public void TheRulesPanelLeadsToTheGameOrBackToTheMenu()
	{
		string output = Play.Lines("press FreeThrow", "show", "press Back", "show", "press FreeThrow", "press Play", "wait .1", "show");
		string[] shows = Play.Shows(output);
		Assert.Contains("analytics: Start/HomeScreen/FreeThrow", shows[0]);
		Assert.Contains("Rules: \"SCORE AS MANY BASKETS AS YOU CAN IN 30 SECONDS\"\n[Play]\n[Back]", shows[1]);
		Assert.DoesNotContain("Disclaimer", shows[1]);
		Assert.DoesNotContain("Item1", shows[1]);
		Assert.Contains("[FreeThrow]", shows[2]);
		Assert.DoesNotContain("[Play]", shows[2]);
		// Pressing Play comes after the second show, so its analytics and crowd sound land in
		// shows[2], not shows[3].
		Assert.Contains("analytics: Start/FreeThrow/StartGame\nsound: crowd\n", shows[2]);
		Assert.Contains("Score: \"0\"", shows[3]);
		Assert.DoesNotContain("ScoreToBeat", shows[3]);
		Assert.DoesNotContain("WaitSpinner", shows[3]);
		Assert.DoesNotContain("Item1", shows[3]);
	}

	[Fact]
	public void TheTimeCountsDownEachSecond()
	{
		string output = Round("show", "wait 1", "show", "wait 10", "show");
		// Each show comes 0.1 s after its wait, so with 29.9, 28.9 and 18.9 s left the clock shows
		// the whole seconds, rounded down.
		Assert.Equal(new[] { "Time: \"29\"", "Time: \"28\"", "Time: \"18\"" }, output.Split('\n').Where(l => l.StartsWith("Time")));
	}

	[Fact]
	public void AStraightFlickScoresOnce()
	{
		string output = Round(Basket.Concat(new[] { "wait 2", "show" }).ToArray());
		Assert.Contains("sound: cheer", output);
		Assert.Single(output.Split('\n'), l => l == "sound: cheer");
		Assert.Contains("Score: \"1\"", output);
	}

	[Fact]
	public void AFlickToTheSideMisses()
	{
		string output = Round(Play.Flick(480, 192, 600, 405).Concat(new[] { "wait 2", "show" }).ToArray());
		Assert.Contains("GetVelocity", output);
		Assert.DoesNotContain("sound: cheer", output);
		Assert.Contains("Score: \"0\"", output);
	}

	[Fact]
	public void AShortFlickHitsTheRim()
	{
		string output = Round(Play.Flick(480, 192, 480, 380).Concat(new[] { "wait 2" }).ToArray());
		Assert.Single(output.Split('\n'), l => l == "sound: rim");
		Assert.DoesNotContain("sound: cheer", output);
	}

	[Fact]
	public void BallsVanishFiveSecondsAfterTheyAppearAndTheNextMovePicksUpANewOne()
	{
		string output = Round("show", "wait 5", "show", "down 0 480 192", "wait .1", "move 0 480 250", "wait .1", "show");
		string[] shows = Play.Shows(output);
		// shows[1] is the ball at 0.1 s, shows[2] is at 5.1 s after it vanished, and shows[3] is
		// the new ball after the finger moved from y 192 to 250.
		Assert.Contains("Ball(Clone) at (0.00, -4.16, 18.00)", shows[1]);
		Assert.DoesNotContain("Ball(Clone)", shows[2]);
		Assert.Contains("Ball(Clone) at (0.00, -2.27, 18.00)", shows[3]);
	}

	[Fact]
	public void TheHoopTurnsAndItsChildStaysUpright()
	{
		string output = Round("wait 2", "show");
		Assert.Contains("Hoop at (0.00, 6.20, 22.00) turned (0.00, 0.00, 10.", output);
		Assert.Contains("Net at (0.00, 6.20, 22.00) turned (0.00, 270.00, 0.00)", output);
	}

	[Fact]
	public void TheRoundEndsOnANewRecordThenAScoreToBeatAndGoesBackToTheMenu()
	{
		string output = Round(Basket.Concat(new[] { "wait 30", "show", "press PlayAgain", "show", "wait 30", "show", "press Menu", "wait .1", "show" }).Concat(Play.Flick(400, 100, 560, 100, .1f)).Concat(new[] { "wait 5", "show" }).ToArray());
		string[] shows = Play.Shows(output);
		// shows[1] is the end of the first round with one basket; PlayAgain is pressed after that
		// show, so its analytics falls in shows[1] too, and shows[3] ends the second, scoreless
		// round.
		Assert.Contains("FinalScore: \"YOU HIT: 1 BASKETS\"\nFinalHighScoreText: \"NEW RECORD!!! :\"\nFinalHighScore: \"1\"\n[PlayAgain]\n[Menu]", shows[1]);
		Assert.Contains("Time: \"0\"", shows[1]);
		Assert.Contains("analytics: Start/FreeThrow/PlayAgain", shows[1]);
		Assert.Contains("ScoreToBeat: \"SCORE TO BEAT\"\nHighScore: \"1\"", shows[2]);
		Assert.DoesNotContain("FinalScore", shows[2]);
		Assert.Contains("FinalScore: \"YOU HIT: 0 BASKETS\"\nFinalHighScoreText: \"SCORE TO BEAT :\"\nFinalHighScore: \"1\"", shows[3]);
		Assert.Contains("analytics: Start/FreeThrow/Quit\nanalytics: Start/Load/Load", shows[3]);
		Assert.Contains("[FreeThrow]", shows[4]);
		Assert.Contains("[Trivia]", shows[5]);
		Assert.Single(Object.FindObjectsOfType(typeof(FingerGestures)));
	}
}
