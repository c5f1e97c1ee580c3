// Stand-in for the analytics plug-in (not the service): each event is printed as a line.
#pragma warning disable CS8981
public static class Google
{
	public static class analytics
	{
		public static void logEvent(string category, string action, string label)
		{
			System.Console.WriteLine("analytics: " + category + "/" + action + "/" + label);
		}
	}
}
