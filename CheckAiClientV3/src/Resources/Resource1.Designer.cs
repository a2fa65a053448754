namespace CheckAiClientV3.Resources {
    using System;
    
    /// <summary>
    /// The window's messages and menu texts, from Resource1.resx.
    /// </summary>
    internal class Resource1 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CheckAiClientV3.Resources.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string MenuCamViewOn {
            get {
                return ResourceManager.GetString("MenuCamViewOn");
            }
        }

        internal static string MenuCamViewOff {
            get {
                return ResourceManager.GetString("MenuCamViewOff");
            }
        }

        internal static string MenuMultiViewOn {
            get {
                return ResourceManager.GetString("MenuMultiViewOn");
            }
        }

        internal static string MenuMultiViewOff {
            get {
                return ResourceManager.GetString("MenuMultiViewOff");
            }
        }

        internal static string MenuPortSetting {
            get {
                return ResourceManager.GetString("MenuPortSetting");
            }
        }

        internal static string MenuCancelPortSetting {
            get {
                return ResourceManager.GetString("MenuCancelPortSetting");
            }
        }

        internal static string MsgBoxCamReOpen {
            get {
                return ResourceManager.GetString("MsgBoxCamReOpen");
            }
        }

        internal static string MsgBoxCheckCamera {
            get {
                return ResourceManager.GetString("MsgBoxCheckCamera");
            }
        }

        internal static string MsgBoxFailReconnection {
            get {
                return ResourceManager.GetString("MsgBoxFailReconnection");
            }
        }

        internal static string MsgBoxExitText {
            get {
                return ResourceManager.GetString("MsgBoxExitText");
            }
        }

        internal static string MsgBoxExitCaption {
            get {
                return ResourceManager.GetString("MsgBoxExitCaption");
            }
        }

        internal static string MsgBoxFailSetting {
            get {
                return ResourceManager.GetString("MsgBoxFailSetting");
            }
        }

        internal static string MsgBoxLoginFirstText {
            get {
                return ResourceManager.GetString("MsgBoxLoginFirstText");
            }
        }

        internal static string MsgBoxLoginFirstCaption {
            get {
                return ResourceManager.GetString("MsgBoxLoginFirstCaption");
            }
        }

        internal static string MsgBoxMainCamFirstText {
            get {
                return ResourceManager.GetString("MsgBoxMainCamFirstText");
            }
        }

        internal static string MsgBoxMainCamFirstCaption {
            get {
                return ResourceManager.GetString("MsgBoxMainCamFirstCaption");
            }
        }

        internal static string MsgBoxNeedTwoCamera {
            get {
                return ResourceManager.GetString("MsgBoxNeedTwoCamera");
            }
        }

        internal static string MsgBoxNotOpenCam {
            get {
                return ResourceManager.GetString("MsgBoxNotOpenCam");
            }
        }

        internal static string MsgBoxOnlyNoText {
            get {
                return ResourceManager.GetString("MsgBoxOnlyNoText");
            }
        }

        internal static string MsgBoxOnlyNoCaption {
            get {
                return ResourceManager.GetString("MsgBoxOnlyNoCaption");
            }
        }
    }
}
