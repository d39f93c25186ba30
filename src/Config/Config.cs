/* This game config.
 * 
 * 
 * 
 * Data: 2016/5/12 
 * 
 * 
 * 
 */
using UnityEngine;

namespace Config {
	/// <summary>
	/// Shared holder for the Twitch IRC bot ID, token and channel. The title screen fills it, and
	/// IRCTool reads it when connecting.
	/// </summary>
	public class TwitchIRC_connectInfo
	{
		static TwitchIRC_connectInfo instance;
		public static TwitchIRC_connectInfo Instance {
			get {
				if (instance == null) {
					instance = new TwitchIRC_connectInfo ();
				}
				return instance;
			}
		}

		/// <summary>
		/// These are static, so every instance sees the same values, and the values survive scene
		/// loads.
		/// </summary>
		static string Bot_ID;
		static string IRC_Token;
		static string Channel_Name;

		public void setBot_ID(string ID){		
			if (ID != null || ID != " ") {
				Bot_ID = ID;
			}
		}

		public void setIRC_Token(string tocken){
			if (tocken != null || tocken != " ") {
				IRC_Token = tocken;
			}
		}

		public void setChannel_Name(string Name){
			if (Name != null || Name != " ") {
				Channel_Name = Name;
			}
		}

		public string getBot_ID(){
			return Bot_ID;
		}
		public string getIRC_Token(){
			return IRC_Token;
		}
		public string getChannel_Name(){
			return Channel_Name;
		}
	}

	/// <summary>
	/// Play maker config.
	/// Behaviors的設定，該enum的值可以透過Reflection的方式在PlayMaker的EnumEvent中建立Attribute
	/// 假如要直接看該腳本功能是哪一段，直接打Behavior
	/// </summary>
	public class PlayMakerConfig
	{
		/// <summary>
		/// Names the AI action category string.
		/// </summary>
		public const string AI			= "AI";
			
	}

	/// <summary>
	/// GMTool 只會搜尋Method 中帶有sting 屬性的function
	/// 這邊由於PlayMaker可以去搜尋Caller 的方法名稱來動態呼叫，所以我把常數放在該腳本
	/// </summary>
	public class GMToolConfig
	{
		/// <summary>
		/// Matches the GMMethod name on GrowUp.GrowingCommand and the first word of the command
		/// that IRC_Info_Adapter builds.
		/// </summary>
		public const string Growing		= "Growing";
	}
		
	/// <summary>
	/// Attack and Death equal the state names that TreeAI passes to Animator.Play as literals.
	/// </summary>
	public class TreeAnime
	{
		public const string been_Magic = "been_Magic";
		public const string Attack = "Attack";
		public const string Magic_Eat = "Magic_Eat";
		public const string Death = "Death";
	}

}
