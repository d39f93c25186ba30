/*
 * Turns raw chat lines into GM tool commands. A line starting with -Tree or -tree has its letters
 * counted and becomes a Growing command plus a chat reply. Any other line starting with a dash is
 * forwarded as a command name, and everything else is only logged.
 */
using UnityEngine;
using System;

public class IRC_Info_Adapter {
	private static IRC_Info_Adapter instance;
	public static IRC_Info_Adapter Instance {
		get {
			if (instance == null) {
				instance = new IRC_Info_Adapter ();
			}
			return instance;
		}
	}

	/// <summary>
	/// Splitting on single spaces means doubled spaces produce empty words.
	/// </summary>
	private char[] delimiterChars  = {' '};

	/// <summary>
	/// Adapter_s the viewer messages.
	/// 將TwitchViewer會播的訊號進行整理 並且進一步的將資料封裝
	/// 進一步下給GMTool.Instance.HandleCommand
	/// </summary>
	/// <param name="Viewer">Twitch IRC user ID </param>
	/// <param name="Message">Content.</param>
	public void Adapter_ViewerMessages( string Viewer , string Message )
	{
		string[] words		= Message.Split( delimiterChars );

		if (words [0] != "-Tree" && words [0] != "-tree") {
			// An empty message would leave words[0] empty and make this index throw. The command
			// is the text between the first and second dashes, so "-startgame" yields "startgame"
			// and "-TREE x" yields "TREE".
			if (words [0].ToLower().ToCharArray () [0] == '-') {
				GMCommandLine.GMTool.Instance.HandleCommand (words [0].Split (new char[]{'-'}) [1]);
				return;
			}

			Debug.Log ("Not get useful message!!");
			return;
		}

		if (words.Length < 2 ) {
			Debug.Log ("Empty message!!");
			return;
		}

		// Only A, B and C count, in either case. For "-tree aAbx" the counts are 2, 1 and 0; other
		// letters and later words are ignored.
		char[] keycode			= words[1].ToCharArray( );
		int[]  keyInfo			= new int[3];
		for( int i=0; i<keycode.Length; i++){
			switch (keycode [i]) {
				case 'A':
				case 'a':
				keyInfo [0]++;
					break;
				case 'B':
				case 'b':
				keyInfo [1]++;
					break;
				case 'C':
				case 'c':
				keyInfo [2]++;
					break;
				default:
					break;
			}
		}

		Debug.Log (Viewer + "Says:A" + keyInfo[0] + ",B"+ keyInfo[1] + ",C" + keyInfo[2]);
		// Builds "Growing viewer a b c", whose elements 1 to 3 GrowUp.GrowingCommand reads as the
		// counts.
		GMCommandLine.GMTool.Instance.HandleCommand("Growing " + Viewer + " " +
		                                            keyInfo[0] + " " +
		                                            keyInfo[1] + " " +
		                                            keyInfo[2]);
		TwitchIrc.Instance.Message ("@"+Viewer+"     KeyIn:  "+keyInfo[0]+"個A "+keyInfo[1]+"個B "+keyInfo[2]+"個C ");

	}
}
