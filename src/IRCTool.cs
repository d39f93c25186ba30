/*
 * Connects to Twitch chat on request using the stored credentials. It shows errorMessageUI for
 * malformed credentials or a failed login, and hands each channel message to IRC_Info_Adapter for
 * parsing into game commands. The handlers are hooked up in Start, so messages are forwarded only
 * after this component has started.
 */
using UnityEngine;
using Irc.Utils;
using System;

public class IRCTool : MonoBehaviour {

    /// <summary>
    /// When true, DoConnect does nothing, so the game runs without chat input.
    /// </summary>
    public bool AwakeDisConnect;

    /// <summary>
    /// Shared error panel, enabled both by the credential check and by a server login failure.
    /// </summary>
    public GameObject errorMessageUI;

    void Start () {

        // Subscribing here does not connect; that waits for DoConnect.
        TwitchIrc.Instance.OnChannelMessage += OnChannelMessage;
        TwitchIrc.Instance.OnUserLeft += OnUserLeft;
        TwitchIrc.Instance.OnUserJoined += OnUserJoined;
        TwitchIrc.Instance.OnServerMessage += OnServerMessage;
        TwitchIrc.Instance.OnExceptionThrown += OnExceptionThrown;
    }

    #region 改以手動連接，而非一開啟就連線到TwitchChannel
    public void DoConnect()
    {
        
        if (!AwakeDisConnect)
        {
            // Validation comes first, so a bad value stops the connect and shows the error panel.
            if (!CheckLogin())
                return;
            // The Twitch client is configured from the shared config before Connect, which needs
            // all three values set.
            TwitchIrc.Instance.Username        = Config.TwitchIRC_connectInfo.Instance.getBot_ID();
            TwitchIrc.Instance.OauthToken      = Config.TwitchIRC_connectInfo.Instance.getIRC_Token();
            TwitchIrc.Instance.Channel         = Config.TwitchIRC_connectInfo.Instance.getChannel_Name();
            TwitchIrc.Instance.Connect();
        }
    }

    public void GoUrl(string url){
        Application.OpenURL(url);
    }
    #endregion

    #region IRC.OnServerMessage
    /// <summary>
    /// Raises the server message event.
    /// </summary>
    /// <param name="message">Message.</param>
    void OnServerMessage(string message){
        // Needs an exact match of the whole server text; any other server message is ignored.
        if (message == "Error logging in") {
            errorMessageUI.SetActive(true);        
        }

    }
    #endregion

    /// <summary>
    /// Rejects any of the three values that is empty or contains a space. It assumes each value was
    /// set earlier, because Contains on a null string throws.
    /// </summary>
    bool CheckLogin(){
        
        if (Config.TwitchIRC_connectInfo.Instance.getBot_ID().Contains(" ") ||
            Config.TwitchIRC_connectInfo.Instance.getBot_ID()==string.Empty ||
            Config.TwitchIRC_connectInfo.Instance.getChannel_Name().Contains(" ") ||
            Config.TwitchIRC_connectInfo.Instance.getChannel_Name()==string.Empty ||
            Config.TwitchIRC_connectInfo.Instance.getIRC_Token().Contains(" ") ||
            Config.TwitchIRC_connectInfo.Instance.getIRC_Token()==string.Empty)
        {
            errorMessageUI.SetActive(true);        
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns to the Title scene; the stored credentials remain because they are static.
    /// </summary>
    public void BackTitle(){
        Application.LoadLevel ("Title");
    }
    /// <summary>
    /// Raises the channel message event.
    /// </summary>
    /// <param name="channelMessageArgs">Channel message arguments.</param>
    void OnChannelMessage( Irc.ChannelMessageEventArgs channelMessageArgs )
    {
        /* 用來指揮每一片樹苗成長補獲的指令 */
        IRC_Info_Adapter.Instance.Adapter_ViewerMessages(channelMessageArgs.From, channelMessageArgs.Message);
    }

    /// <summary>
    /// Raises the user joined event.
    /// </summary>
    /// <param name="userJoinedArgs">User joined arguments.</param>
    void OnUserJoined( Irc.UserJoinedEventArgs userJoinedArgs ){
    }

    /// <summary>
    /// Raises the user left event.
    /// </summary>
    /// <param name="userLeftArgs">User left arguments.</param>
    void OnUserLeft( Irc.UserLeftEventArgs userLeftArgs ){
    }

    /// <summary>
    /// Raises the exception thrown event.
    /// </summary>
    /// <param name="exeption">Exeption.</param>
    void OnExceptionThrown(Exception exeption){
    }
}
