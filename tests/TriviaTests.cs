/*
 * Checks the trivia panel by scripting it and reading the shown text, and reaches two private
 * parts directly: the challenge reader and the answer shuffle. TwoGames reads the writer right
 * after yielding show, so it works only if lines are taken one at a time and each show is written
 * before the next line is asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TriviaTests
{
	static readonly string[] ToTrivia = Play.Flick(400, 100, 560, 100, .1f).Concat(new[] { "wait 6", "press Trivia" }).ToArray();

	/// <summary>
	/// Plays two games, reading each question from the screen: the first right but for a wrong
	/// answer, a time-up and a move on by waiting; the second all wrong. Then quits.
	/// </summary>
	static IEnumerable<string> TwoGames(StringWriter output)
	{
		// Maps each question to the answer that directly follows it in the file, taken as the
		// right one; a repeated question would make ToDictionary throw.
		Dictionary<string, string> right = Regex.Matches(File.ReadAllText("Resources/challenges.xml"), "<Question>(.*)</Question>\\s*<Answer>(.*)</Answer>")
			.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
		// Submit is pressed before Start and again before any choice; neither should advance the
		// game.
		foreach (string line in ToTrivia.Concat(new[] { "show", "press Submit", "press Start", "press Submit" }))
			yield return line;
		for (int game = 0; game < 2; game++)
		{
			for (int q = 0; q < 10; q++)
			{
				yield return "show";
				string shown = Play.Shows(output.ToString()).Last();
				// Finds which of the four on-screen slots holds the right answer; First throws if
				// none does.
				int answer = Enumerable.Range(1, 4).First(i => shown.Contains("Answer" + i + ": \"" + right[Regex.Match(shown, "Question: \"(.*)\"").Groups[1].Value] + "\""));
				if (game == 0 && q == 2)
				{
					yield return "wait 10.5";
					yield return "show";
					yield return "wait 3.1";
					continue;
				}
				// answer % 4 + 1 picks the next slot round, 4 wrapping to 1; in game one only
				// question 2 gets it and question 3 times out, so eight of ten right gives 80%.
				yield return "press Answer" + (game == 0 && q != 1 ? answer : answer % 4 + 1);
				yield return "press Submit";
				if (game == 0 && q < 2) yield return "show";
				// Question 4 moves on by waiting out 3.1 s instead of pressing Continue.
				yield return game == 0 && q == 3 ? "wait 3.1" : "press Continue";
			}
			yield return "show";
			yield return game == 0 ? "press PlayAgain" : "press Quit";
		}
		yield return "show";
	}

	[Fact]
	public void TenTimedQuestionsEndOnTheScoreAndTheRecord()
	{
		// Sections: 1 start panel, 2 question 1, 3 its feedback, 4 and 5 question 2 and feedback,
		// 6 and 7 question 3 and its time-up, 8 to 14 one per question, 15 results, 16 to 25 the
		// second game, 26 its results, 27 the menu.
		string[] shows = Play.Shows(Play.Script(TwoGames));
		Assert.Contains("analytics: Start/HomeScreen/Trivia", shows[0]);
		Assert.Contains("[Start]\nGameBackground", shows[1]);
		Assert.DoesNotContain("ScoreToBeat", shows[1]);
		Assert.Contains("no button Submit is shown\nanalytics: Start/Trivia/StartGame\nsound: select\nSubmit is disabled", shows[1]);
		Assert.Contains("QuestionTitle: \"QUESTION 1\"\nTimer: \"10\"", shows[2]);
		Assert.Contains("[Submit] disabled", shows[2]);
		Assert.DoesNotContain("Radio", shows[2]);
		Assert.Contains("QuestionTitle: \"CORRECT\"", shows[3]);
		Assert.Contains("Feedback: \"", shows[3]);
		Assert.Contains("QuestionTitle: \"QUESTION 2\"", shows[4]);
		Assert.Contains("QuestionTitle: \"SORRY\"", shows[5]);
		Assert.Contains("QuestionTitle: \"QUESTION 3\"", shows[6]);
		Assert.Contains("QuestionTitle: \"TIME'S UP\"\nTimer: \"00\"", shows[7]);
		Assert.Contains("QuestionTitle: \"QUESTION 4\"", shows[8]);
		Assert.Contains("QuestionTitle: \"QUESTION 5\"", shows[9]);
		Assert.Contains("Results: \"YOUR SCORE IS: 80%\"\nFinalHighScoreText: \"NEW RECORD!!! :\"\nFinalHighScore: \"80%\"", shows[15]);
		Assert.Contains("analytics: Start/Trivia/PlayAgain", shows[15]);
		Assert.Contains("QuestionTitle: \"QUESTION 1\"", shows[16]);
		Assert.Contains("Results: \"YOUR SCORE IS: 0%\"\nFinalHighScoreText: \"SCORE TO BEAT :\"\nFinalHighScore: \"80%\"", shows[26]);
		Assert.Contains("analytics: Start/Trivia/Quit", shows[26]);
		Assert.Contains("[Trivia]", shows[27]);
		Assert.DoesNotContain("[PlayAgain]", shows[27]);
	}

	[Fact]
	public void AChoiceMarksItsButtonAloneAndEnablesSubmit()
	{
		string[] shows = Play.Shows(Play.Lines(ToTrivia.Concat(new[] { "press Start", "press Answer3", "press Answer2", "show" }).ToArray()));
		Assert.Contains("[Answer2]\nAnswer2: \"", shows[1]);
		Assert.Single(Regex.Matches(shows[1], "^Radio", RegexOptions.Multiline));
		Assert.Contains("Radio2", shows[1]);
		Assert.Contains("[Submit]\n", shows[1]);
		SpriteText[] answers = UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>().Where(t => t.name.StartsWith("Answer")).ToArray();
		// Only the chosen second answer's text is expected to change colour.
		Assert.Equal(new[] { false, true, false, false }, answers.Select(a => a.Color.r != 1));
	}

	[Fact]
	public void LeavingThePanelStopsTheTimerAndThePendingQuestion()
	{
		// Waiting 12 s, past the 10 s timer, after leaving with Escape must still show Start, so
		// neither the timer nor the reveal after Submit fires while away.
		string[] shows = Play.Shows(Play.Lines(ToTrivia.Concat(new[] { "press Start", "key Escape", "wait 4", "press Trivia", "wait 12", "show",
			"press Start", "press Answer1", "press Submit", "key Escape", "wait 4", "press Trivia", "wait 12", "show" }).ToArray()));
		Assert.DoesNotContain("sound: reveal", shows[0]);
		Assert.Contains("[Start]", shows[1]);
		Assert.Single(Regex.Matches(shows[1], "sound: reveal"));
		Assert.Contains("[Start]", shows[2]);
	}

	[Fact]
	public void ALateAnswerIsNotAlsoTimedOut()
	{
		// Answering at 8 s, inside the limit, then waiting past it must give one reveal and no
		// time-up.
		string output = Play.Lines(ToTrivia.Concat(new[] { "press Start", "wait 8", "press Answer1", "press Submit", "wait 2.5", "show" }).ToArray());
		Assert.DoesNotContain("TIME'S UP", output);
		Assert.Single(Regex.Matches(output, "sound: reveal"));
	}

	[Fact]
	public void TheChallengeReaderLeavesAFieldWithoutItsClosingTagEmpty()
	{
		// Challenge is private and nested, so reflection builds it and calls Load with the text
		// and 0; a missing closing tag leaves only that field empty.
		Type challenge = typeof(TriviaGame).GetNestedType("Challenge", BindingFlags.NonPublic);
		object c = Activator.CreateInstance(challenge);
		object[] args = { "<Question>Q<Answer>A</Answer><Answer>B</Answer><Answer>C</Answer><Feedback>F</Feedback>", 0 };
		challenge.GetMethod("Load").Invoke(c, args);
		Assert.Equal("", challenge.GetField("question").GetValue(c));
		Assert.Equal(new[] { "A", "B", "C", "" }, (string[])challenge.GetField("answers").GetValue(c));
		Assert.Equal("F", challenge.GetField("feedback").GetValue(c));
	}

	[Fact]
	public void TheShuffleGivesEachAnswerOnce()
	{
		Engine.Reset();
		TriviaGame game = new GameObject("Trivia").AddComponent<TriviaGame>();
		// Fifty draws catch a shuffle that only sometimes repeats or drops an index.
		for (int i = 0; i < 50; i++)
			Assert.Equal(new[] { 0, 1, 2, 3 }, game.GetRandomList(4).OrderBy(n => n));
	}
}
