/*
 * Stores the three title-screen inputs in the shared IRC config, in the order bot ID, token and
 * channel, and then loads MainScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleSetIRCInfo : MonoBehaviour {

    public InputField[] IRC_infoInputs;


    public void StartBtn(){
        //Save ID
        Config.TwitchIRC_connectInfo.Instance.setBot_ID(IRC_infoInputs[0].text);
        Debug.Log(Config.TwitchIRC_connectInfo.Instance.getBot_ID());
        //Save Tocken
        Config.TwitchIRC_connectInfo.Instance.setIRC_Token(IRC_infoInputs[1].text);
        //Save Channel
        Config.TwitchIRC_connectInfo.Instance.setChannel_Name(IRC_infoInputs[2].text);
        char[] chat = Config.TwitchIRC_connectInfo.Instance.getChannel_Name().ToCharArray();
        // Adds a leading # when it is missing, so "mychan" becomes "#mychan"; an empty channel
        // stays empty.
        if (chat.Length > 0 && chat[0] != '#'){
            Config.TwitchIRC_connectInfo.Instance.setChannel_Name("#"+Config.TwitchIRC_connectInfo.Instance.getChannel_Name());
        }
        Debug.Log(Config.TwitchIRC_connectInfo.Instance.getChannel_Name());
        // IRCTool in the loaded scene reads these values when DoConnect runs.
        Application.LoadLevel("MainScene");
    }

    public void TockenUrl(){
        Application.OpenURL("http://twitchapps.com/tmi/");
    }
}
