namespace CheckAiClientV3.Resources {
    using System;
    
    /// <summary>
    /// The window's messages and menu texts, from Resource1.resx.
    /// </summary>
    internal class Resource1 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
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
                return ResourceManager.GetString("MenuCamViewOn", resourceCulture);
            }
        }

        internal static string MenuCamViewOff {
            get {
                return ResourceManager.GetString("MenuCamViewOff", resourceCulture);
            }
        }

        internal static string MenuMultiViewOn {
            get {
                return ResourceManager.GetString("MenuMultiViewOn", resourceCulture);
            }
        }

        internal static string MenuMultiViewOff {
            get {
                return ResourceManager.GetString("MenuMultiViewOff", resourceCulture);
            }
        }

        internal static string MenuPortSetting {
            get {
                return ResourceManager.GetString("MenuPortSetting", resourceCulture);
            }
        }

        internal static string MenuCancelPortSetting {
            get {
                return ResourceManager.GetString("MenuCancelPortSetting", resourceCulture);
            }
        }

        internal static string MsgBoxCamReOpen {
            get {
                return ResourceManager.GetString("MsgBoxCamReOpen", resourceCulture);
            }
        }

        internal static string MsgBoxCheckCamera {
            get {
                return ResourceManager.GetString("MsgBoxCheckCamera", resourceCulture);
            }
        }

        internal static string MsgBoxFailReconnection {
            get {
                return ResourceManager.GetString("MsgBoxFailReconnection", resourceCulture);
            }
        }

        internal static string MsgBoxExitText {
            get {
                return ResourceManager.GetString("MsgBoxExitText", resourceCulture);
            }
        }

        internal static string MsgBoxExitCaption {
            get {
                return ResourceManager.GetString("MsgBoxExitCaption", resourceCulture);
            }
        }

        internal static string MsgBoxFailSetting {
            get {
                return ResourceManager.GetString("MsgBoxFailSetting", resourceCulture);
            }
        }

        internal static string MsgBoxLoginFirstText {
            get {
                return ResourceManager.GetString("MsgBoxLoginFirstText", resourceCulture);
            }
        }

        internal static string MsgBoxLoginFirstCaption {
            get {
                return ResourceManager.GetString("MsgBoxLoginFirstCaption", resourceCulture);
            }
        }

        internal static string MsgBoxMainCamFirstText {
            get {
                return ResourceManager.GetString("MsgBoxMainCamFirstText", resourceCulture);
            }
        }

        internal static string MsgBoxMainCamFirstCaption {
            get {
                return ResourceManager.GetString("MsgBoxMainCamFirstCaption", resourceCulture);
            }
        }

        internal static string MsgBoxNeedTwoCamera {
            get {
                return ResourceManager.GetString("MsgBoxNeedTwoCamera", resourceCulture);
            }
        }

        internal static string MsgBoxNotOpenCam {
            get {
                return ResourceManager.GetString("MsgBoxNotOpenCam", resourceCulture);
            }
        }

        internal static string MsgBoxOnlyNoText {
            get {
                return ResourceManager.GetString("MsgBoxOnlyNoText", resourceCulture);
            }
        }

        internal static string MsgBoxOnlyNoCaption {
            get {
                return ResourceManager.GetString("MsgBoxOnlyNoCaption", resourceCulture);
            }
        }
    }
}
