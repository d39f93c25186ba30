using UnityEngine;
using GMCommandLine;

/// <summary>
/// Main game U.
/// </summary>
public class MainGameUI : MonoBehaviour
{
	/// <summary>
	/// The play fsm.
	/// Reference PlayMaker
	/// </summary>
	public PlayMakerFSM PlayFsm;
	/// <summary>
	/// The m_ is start game.
	/// </summary>
	private bool m_IsStartGame = false;
	// Use this for initialization
	void Start ()
	{
		GMTool.Instance.RegisterClass (typeof(MainGameUI), this);
	}

	/// <summary>
	/// Plays the game.
	/// </summary>
	/// <returns><c>true</c>, if game was played, <c>false</c> otherwise.</returns>
	/// <param name="Parameters">Parameters.</param>
	[GMMethod("PlayGame")]
	public bool PlayGame(string[] Parameters)
	{
		OnPlayGame ();
		return true;
	}

	/// <summary>
	/// Raises the play game event.
	/// </summary>
	public void OnPlayGame ()
	{
		// Repeat calls do nothing once Begin has been sent; the flag is set only when PlayFsm
		// exists, so without it each call sends startgame again.
		if( m_IsStartGame )
			return;

		GMTool.Instance.HandleCommand ("startgame");
		if (PlayFsm != null)
		{
			PlayFsm.SendEvent ("Begin");
			m_IsStartGame = true;
		}
	}
}
