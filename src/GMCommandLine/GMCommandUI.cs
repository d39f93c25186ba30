/*
 * A developer command console: GMTool keeps one shared map from lowercased command names to
 * handler delegates, filled by reflection from methods tagged with GMMethodAttribute, and
 * GMCommandUI passes typed text to it. As the input changes, the UI lists the registered names
 * that contain it. On submit, HandleCommand splits the line on spaces and calls the matching
 * handler with the remaining words. The UI switches between shown and hidden panels through
 * m_Disable, which OnSwitchBtn flips on every call. Destroying the UI clears every registration
 * from the singleton.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;



namespace GMCommandLine
{
    public class GMCommandUI : MonoBehaviour {

        public Text InputText;

        public Text CommandContent;

        public GameObject HandleBtn;
        public GameObject SwitchBtn;

        public bool AwakeDisable=false;


        /// <summary>
        /// After OnSwitchBtn runs, true means the input panels are hidden and OnHandleCommand
        /// ignores submissions.
        /// </summary>
        private bool m_Disable = true;

        void Awake()
        {
			
        }


        /// <summary>
        /// With AwakeDisable false, OnSwitchBtn sees true, shows the panels and leaves m_Disable
        /// false; with AwakeDisable true, it sees false, hides them and leaves it true.
        /// </summary>
        void Start()
        {
            if(m_Disable)
            {
                if(AwakeDisable)
                {
                    m_Disable = false;
                }
               
                OnSwitchBtn();
            }

            // The whole console is deactivated after setup in either case, so something else must
            // activate it to use it.
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            // Clears commands from the shared singleton, including those registered by other
            // objects.
            GMTool.Instance.UnRigisterAllClasses();
        }


        /// <summary>
        /// call when input text content changed
        /// </summary>
        public void OnInputTextChange()
        {
            // The match is a case-sensitive substring test against lowercased keys, so typing "Gi"
            // finds nothing even if "give" exists.
            System.Collections.Generic.List<string> availbleCommands = GMTool.Instance.AvailableCommands(InputText.text);

            CommandContent.text = string.Join(",", availbleCommands.ToArray()); 
        }


		public void OnHandleCommand()
		{
            if(m_Disable)
            {
                return;
            }
			GMTool.Instance.HandleCommand (InputText.text);
		}


        /// <summary>
        /// The current m_Disable decides the layout: true shows the input, results and handle
        /// button and moves the switch to the right with "&lt;&lt;"; false hides them. The flag is
        /// flipped only after the layout is applied.
        /// </summary>
        public void OnSwitchBtn() 
        {
            if(m_Disable)
            {
                SwitchBtn.transform.localPosition = new Vector3(354,49,0);
                SwitchBtn.GetComponentInChildren<Text>().text="<<";
            }
            else
            {
                SwitchBtn.transform.localPosition = new Vector3(-299,49,0);
                SwitchBtn.GetComponentInChildren<Text>().text=">>";
            }

            InputText.transform.parent.gameObject.SetActive (m_Disable);
            CommandContent.transform.parent.gameObject.SetActive (m_Disable);
            HandleBtn.SetActive(m_Disable);
            m_Disable = !m_Disable;
        }
    }
    //add label to method
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class GMMethodAttribute:System.Attribute{
        private string name;
        public GMMethodAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get{ return name; }
        }

    }

    public class GMTool {


           
        /// <summary>
        /// Tagged methods must match this signature, taking the words after the command name and
        /// returning success.
        /// </summary>
        public delegate bool HandleCommandDelegate(string[] Parameters);

        private System.Collections.Generic.Dictionary<string,HandleCommandDelegate> m_HandleCommands = new System.Collections.Generic.Dictionary<string, HandleCommandDelegate>();


        /// <summary>
        /// GMTool unique instance pointer
        /// </summary>
        /// <value>The instance.</value>
        private static GMTool m_Instance=null;
        /// <summary>
        /// Created on first access and shared by every caller.
        /// </summary>
        public static GMTool Instance
        {
            get{ 
                if(m_Instance==null)
                {
                    m_Instance=new GMTool();
                }
                return m_Instance; 
            }

        }



        public bool HandleCommand(string CommandLineParameters)
        {
            if (string.IsNullOrEmpty (CommandLineParameters)) {
                return false;
            }
            // For "give 10 gold", key is "give" and Parameters is {"10", "gold"}; repeated spaces
            // give empty strings in the array.
            string[] verbs=CommandLineParameters.Split(' ');
            string key=verbs[0].ToLower();
            if(!m_HandleCommands.ContainsKey(key))
            {
                return false;
            }


            // A one-word command gets an empty array, not null.
            string[] Parameters= new string[verbs.Length - 1];
            if(verbs.Length>1)
            {
                System.Array.Copy(verbs, 1 ,Parameters,0 ,verbs.Length - 1);
            }
            if (m_HandleCommands [key] (Parameters)) {
                return true;
            }

            return false;
        }


        public void RegisterClass(System.Type t, object target)
        {
            // Only public methods are scanned.
            System.Reflection.MethodInfo[] methods = t.GetMethods();


            foreach (System.Reflection.MethodInfo  method in methods) {

                object[] attributes= method.GetCustomAttributes (true);
                foreach (object attr in attributes) {
                    if (attr.GetType () == typeof(GMMethodAttribute)) {
                        // The delegate is bound to target by method name; a later registration
                        // under the same lowercased name replaces the earlier one.
                        m_HandleCommands [((GMMethodAttribute)attr).Name.ToLower()] = (HandleCommandDelegate)System.Delegate.CreateDelegate(typeof(HandleCommandDelegate), target, method.Name);
                    }
                }
            }
        }

        public void UnRigisterClass(System.Type t, object target)
        {
            System.Reflection.MethodInfo[] methods = t.GetMethods();


            foreach (System.Reflection.MethodInfo  method in methods) {

                object[] attributes= method.GetCustomAttributes (true);
                foreach (object attr in attributes) {
                    // Removal goes by attribute name only, so it also drops a handler that another
                    // target registered under the same name.
                    if (attr.GetType () == typeof(GMMethodAttribute)) {
                        m_HandleCommands [((GMMethodAttribute)attr).Name.ToLower()] =null;
                        m_HandleCommands.Remove(((GMMethodAttribute)attr).Name.ToLower());
                    }
                }
            }
        }

        public void UnRigisterAllClasses()
        {
            m_HandleCommands.Clear();
        }


        public System.Collections.Generic.List<string> AvailableCommands(string search)
        {
            if (string.IsNullOrEmpty (search)) {
                // An empty or null search returns every registered name.
                return new System.Collections.Generic.List<string> (this.m_HandleCommands.Keys);
            } 
            else {
                return new System.Collections.Generic.List<string> (this.m_HandleCommands.Keys.Where(   (key)=> { return key.Contains(search);}      ));
            }
           
        }
    }

  

}
