namespace MiniCallCenter.App.Wpf.Resource.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Widget {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Widget() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiniCallCenter.App.Wpf.Resource.Localization.Widget", typeof(Widget).Assembly);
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
        
        public static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture);
            }
        }
        
        public static string AcceptAnimationText {
            get {
                return ResourceManager.GetString("AcceptAnimationText", resourceCulture);
            }
        }
        
        public static string CancelAnimationText {
            get {
                return ResourceManager.GetString("CancelAnimationText", resourceCulture);
            }
        }
        
        public static string CauseNoDish {
            get {
                return ResourceManager.GetString("CauseNoDish", resourceCulture);
            }
        }
        
        public static string CausePostponementOfDeliveryTime {
            get {
                return ResourceManager.GetString("CausePostponementOfDeliveryTime", resourceCulture);
            }
        }
        
        public static string ChooseMissingItems {
            get {
                return ResourceManager.GetString("ChooseMissingItems", resourceCulture);
            }
        }
        
        public static string Collapse {
            get {
                return ResourceManager.GetString("Collapse", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string DayAfterTomorrow {
            get {
                return ResourceManager.GetString("DayAfterTomorrow", resourceCulture);
            }
        }
        
        public static string DeleteData {
            get {
                return ResourceManager.GetString("DeleteData", resourceCulture);
            }
        }
        
        public static string Delivery {
            get {
                return ResourceManager.GetString("Delivery", resourceCulture);
            }
        }
        
        public static string DeliveryProblemComment {
            get {
                return ResourceManager.GetString("DeliveryProblemComment", resourceCulture);
            }
        }
        
        public static string KeyboardTitleDelivery {
            get {
                return ResourceManager.GetString("KeyboardTitleDelivery", resourceCulture);
            }
        }
        
        public static string KeyboardTitleOther {
            get {
                return ResourceManager.GetString("KeyboardTitleOther", resourceCulture);
            }
        }
        
        public static string KeyboardTitleOwn {
            get {
                return ResourceManager.GetString("KeyboardTitleOwn", resourceCulture);
            }
        }
        
        public static string KeyboardTitleYandex {
            get {
                return ResourceManager.GetString("KeyboardTitleYandex", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NoSettingCauseInstruction {
            get {
                return ResourceManager.GetString("NoSettingCauseInstruction", resourceCulture);
            }
        }
        
        public static string NoSettingCauseText {
            get {
                return ResourceManager.GetString("NoSettingCauseText", resourceCulture);
            }
        }
        
        public static string NotNewOrders {
            get {
                return ResourceManager.GetString("NotNewOrders", resourceCulture);
            }
        }
        
        public static string NotPaid {
            get {
                return ResourceManager.GetString("NotPaid", resourceCulture);
            }
        }
        
        public static string NotSettingCause {
            get {
                return ResourceManager.GetString("NotSettingCause", resourceCulture);
            }
        }
        
        public static string Paid {
            get {
                return ResourceManager.GetString("Paid", resourceCulture);
            }
        }
        
        public static string Preorder {
            get {
                return ResourceManager.GetString("Preorder", resourceCulture);
            }
        }
        
        public static string ReasonForRefusal {
            get {
                return ResourceManager.GetString("ReasonForRefusal", resourceCulture);
            }
        }
        
        public static string SelectReason {
            get {
                return ResourceManager.GetString("SelectReason", resourceCulture);
            }
        }
        
        public static string ShowAll {
            get {
                return ResourceManager.GetString("ShowAll", resourceCulture);
            }
        }
        
        public static string TimeTransfer {
            get {
                return ResourceManager.GetString("TimeTransfer", resourceCulture);
            }
        }
        
        public static string Tomorrow {
            get {
                return ResourceManager.GetString("Tomorrow", resourceCulture);
            }
        }
        
        public static string WarningAnimationText {
            get {
                return ResourceManager.GetString("WarningAnimationText", resourceCulture);
            }
        }
    }
}
