namespace MiniCallCenter.App.Wpf.Resource.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Setting {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Setting() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiniCallCenter.App.Wpf.Resource.Localization.Setting", typeof(Setting).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AcceptButton {
            get {
                return ResourceManager.GetString("AcceptButton", resourceCulture);
            }
        }
        
        public static string ButtonText {
            get {
                return ResourceManager.GetString("ButtonText", resourceCulture);
            }
        }
        
        public static string CancelButton {
            get {
                return ResourceManager.GetString("CancelButton", resourceCulture);
            }
        }
        
        public static string DeliveryClub {
            get {
                return ResourceManager.GetString("DeliveryClub", resourceCulture);
            }
        }
        
        public static string InformationQrCode {
            get {
                return ResourceManager.GetString("InformationQrCode", resourceCulture);
            }
        }
        
        public static string IsEnableSoundNotification {
            get {
                return ResourceManager.GetString("IsEnableSoundNotification", resourceCulture);
            }
        }
        
        public static string LinkQrCode {
            get {
                return ResourceManager.GetString("LinkQrCode", resourceCulture);
            }
        }
        
        public static string MinutesToChangeStatus {
            get {
                return ResourceManager.GetString("MinutesToChangeStatus", resourceCulture);
            }
        }
        
        public static string OtherDelivery {
            get {
                return ResourceManager.GetString("OtherDelivery", resourceCulture);
            }
        }
        
        public static string OwnDelivery {
            get {
                return ResourceManager.GetString("OwnDelivery", resourceCulture);
            }
        }
        
        public static string StepTimeTransferDelivery {
            get {
                return ResourceManager.GetString("StepTimeTransferDelivery", resourceCulture);
            }
        }
        
        public static string StepTimeTransferPreorder {
            get {
                return ResourceManager.GetString("StepTimeTransferPreorder", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string YandexDelivery {
            get {
                return ResourceManager.GetString("YandexDelivery", resourceCulture);
            }
        }
    }
}
