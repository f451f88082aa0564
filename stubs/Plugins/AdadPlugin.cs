// Stand-in for the Adad ad banner plug-in: keeps whether the banner shows, for the host to show.
public static class AdadPlugin
{
	public static bool IsShown;

	public static void Show()
	{
		IsShown = true;
	}

	public static void Hide()
	{
		IsShown = false;
	}
}
