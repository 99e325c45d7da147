// Stand-in for the UniPasteBoard clipboard plug-in (the device clipboard can't be had here): keeps the string in memory.

public static class UniPasteBoard
{
	private static string clipBoard = string.Empty;

	public static string GetClipBoardString()
	{
		return clipBoard;
	}

	public static void SetClipBoardString(string text)
	{
		clipBoard = text;
	}
}
