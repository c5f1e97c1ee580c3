using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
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
			Player.Run(new Typist(script(output).GetEnumerator()));
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	class Typist : TextReader
	{
		readonly IEnumerator<string> lines;

		public Typist(IEnumerator<string> lines) { this.lines = lines; }

		public override string ReadLine() { return lines.MoveNext() ? lines.Current : null; }
	}

	/// <summary>
	/// A finger put down, moved to the end in two steps over the time given, and lifted.
	/// </summary>
	public static string[] Flick(float x0, float y0, float x1, float y1, float seconds = .2f)
	{
		return new[] { $"down 0 {x0} {y0}", $"wait {seconds / 2}", $"move 0 {(x0 + x1) / 2} {(y0 + y1) / 2}", $"wait {seconds / 4}", $"move 0 {x1} {y1}", $"wait {seconds / 4}", "up 0" };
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
