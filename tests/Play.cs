using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using static System.FormattableString;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's player on typed lines and returns what it printed. A script may read what
/// was printed so far before it gives its next line, as a person at the keyboard would.
/// </summary>
public static class Play
{
	public static string Lines(params string[] lines) { return Script(o => lines); }

	public static string Script(Func<StringWriter, IEnumerable<string>> script)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Player.Run(new Typist(script(output).GetEnumerator(), output));
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Splits the output at each `show`: part i holds what show i printed and what followed it.
	/// </summary>
	public static string[] Shows(string output) { return output.Split(Marker); }

	const string Marker = "--- show\n";

	class Typist : TextReader
	{
		readonly IEnumerator<string> lines;
		readonly TextWriter output;

		public Typist(IEnumerator<string> lines, TextWriter output)
		{
			this.lines = lines;
			this.output = output;
		}

		public override string ReadLine()
		{
			if (!lines.MoveNext()) return null;
			if (lines.Current == "show") output.Write(Marker);
			return lines.Current;
		}
	}

	/// <summary>
	/// A finger put down, moved to the end halfway through the time given, and lifted.
	/// </summary>
	public static string[] Flick(float x0, float y0, float x1, float y1, float seconds = .2f)
	{
		return new[] { Invariant($"down 0 {x0} {y0}"), Invariant($"wait {seconds / 2}"), Invariant($"move 0 {x1} {y1}"), Invariant($"wait {seconds / 2}"), "up 0" };
	}

	/// <summary>
	/// What the last `show` printed of an object's line, or null.
	/// </summary>
	public static string Last(string output, string name)
	{
		MatchCollection m = Regex.Matches(output, "^" + Regex.Escape(name) + "\\b.*$", RegexOptions.Multiline);
		return m.Count > 0 ? m[m.Count - 1].Value : null;
	}
}
