// Stands in for the UniClipboard plug-in's IBoard and UniClipboard (its AndroidBoard and StandardBoard are in src).
using UnityEngine;

public interface IBoard
{
	void SetText(string str);
	string GetText();
}

public static class UniClipboard
{
	static IBoard s_board;

	// AndroidBoard on Android, StandardBoard (the engine's copy buffer) elsewhere
	static IBoard board
	{
		get
		{
			if (s_board == null)
				s_board = Application.platform == RuntimePlatform.Android ? (IBoard)new AndroidBoard() : new StandardBoard();
			return s_board;
		}
	}

	public static void SetText(string str)
	{
		board.SetText(str);
	}

	public static string GetText()
	{
		return board.GetText();
	}
}
