namespace WelleRex.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RequestParameterValues {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RequestParameterValues() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelleRex.Properties.RequestParameterValues", typeof(RequestParameterValues).Assembly);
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
        
        public static string RP_0000_0000_0000_0000 {
            get {
                return ResourceManager.GetString("RP_0000_0000_0000_0000", resourceCulture);
            }
        }
        
        public static string RP_0000_0000_0000_0000_Msg {
            get {
                return ResourceManager.GetString("RP_0000_0000_0000_0000_Msg", resourceCulture);
            }
        }
        
        public static string RP_0000_0000_0000_0001 {
            get {
                return ResourceManager.GetString("RP_0000_0000_0000_0001", resourceCulture);
            }
        }
        
        public static string RP_0000_0000_0000_0001_Msg {
            get {
                return ResourceManager.GetString("RP_0000_0000_0000_0001_Msg", resourceCulture);
            }
        }
        
        public static string RP_0000_0000_0001_0000 {
            get {
                return ResourceManager.GetString("RP_0000_0000_0001_0000", resourceCulture);
            }
        }
        
        public static string RP_0000_0000_0001_0000_Msg {
            get {
                return ResourceManager.GetString("RP_0000_0000_0001_0000_Msg", resourceCulture);
            }
        }
        
        public static string RP_0000_0000_0001_0001 {
            get {
                return ResourceManager.GetString("RP_0000_0000_0001_0001", resourceCulture);
            }
        }
        
        public static string RP_0000_0000_0001_0001_Msg {
            get {
                return ResourceManager.GetString("RP_0000_0000_0001_0001_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0000_0000 {
            get {
                return ResourceManager.GetString("RP_0001_0001_0000_0000", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0000_0000_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0001_0000_0000_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0000_0001 {
            get {
                return ResourceManager.GetString("RP_0001_0001_0000_0001", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0000_0001_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0001_0000_0001_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0001_0000 {
            get {
                return ResourceManager.GetString("RP_0001_0001_0001_0000", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0001_0000_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0001_0001_0000_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0001_0001 {
            get {
                return ResourceManager.GetString("RP_0001_0001_0001_0001", resourceCulture);
            }
        }
        
        public static string RP_0001_0001_0001_0001_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0001_0001_0001_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0000_0000 {
            get {
                return ResourceManager.GetString("RP_0001_0002_0000_0000", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0000_0000_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0002_0000_0000_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0000_0001 {
            get {
                return ResourceManager.GetString("RP_0001_0002_0000_0001", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0000_0001_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0002_0000_0001_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0001_0000 {
            get {
                return ResourceManager.GetString("RP_0001_0002_0001_0000", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0001_0000_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0002_0001_0000_Msg", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0001_0001 {
            get {
                return ResourceManager.GetString("RP_0001_0002_0001_0001", resourceCulture);
            }
        }
        
        public static string RP_0001_0002_0001_0001_Msg {
            get {
                return ResourceManager.GetString("RP_0001_0002_0001_0001_Msg", resourceCulture);
            }
        }
        
        public static string RP_0900 {
            get {
                return ResourceManager.GetString("RP_0900", resourceCulture);
            }
        }
        
        public static string RP_0900_Msg {
            get {
                return ResourceManager.GetString("RP_0900_Msg", resourceCulture);
            }
        }
        
        public static string RP_1000 {
            get {
                return ResourceManager.GetString("RP_1000", resourceCulture);
            }
        }
        
        public static string RP_1000_Msg {
            get {
                return ResourceManager.GetString("RP_1000_Msg", resourceCulture);
            }
        }
        
        public static string RP_1010 {
            get {
                return ResourceManager.GetString("RP_1010", resourceCulture);
            }
        }
        
        public static string RP_1010_Msg {
            get {
                return ResourceManager.GetString("RP_1010_Msg", resourceCulture);
            }
        }
        
        public static string RP_1020 {
            get {
                return ResourceManager.GetString("RP_1020", resourceCulture);
            }
        }
        
        public static string RP_1020_Msg {
            get {
                return ResourceManager.GetString("RP_1020_Msg", resourceCulture);
            }
        }
        
        public static string RP_1040 {
            get {
                return ResourceManager.GetString("RP_1040", resourceCulture);
            }
        }
        
        public static string RP_1040_Msg {
            get {
                return ResourceManager.GetString("RP_1040_Msg", resourceCulture);
            }
        }
        
        public static string RP_2000 {
            get {
                return ResourceManager.GetString("RP_2000", resourceCulture);
            }
        }
        
        public static string RP_2000_Msg {
            get {
                return ResourceManager.GetString("RP_2000_Msg", resourceCulture);
            }
        }
        
        public static string RP_2010 {
            get {
                return ResourceManager.GetString("RP_2010", resourceCulture);
            }
        }
        
        public static string RP_2010_Msg {
            get {
                return ResourceManager.GetString("RP_2010_Msg", resourceCulture);
            }
        }
        
        public static string RP_2015 {
            get {
                return ResourceManager.GetString("RP_2015", resourceCulture);
            }
        }
        
        public static string RP_2015_Msg {
            get {
                return ResourceManager.GetString("RP_2015_Msg", resourceCulture);
            }
        }
        
        public static string RP_2020 {
            get {
                return ResourceManager.GetString("RP_2020", resourceCulture);
            }
        }
        
        public static string RP_2020_Msg {
            get {
                return ResourceManager.GetString("RP_2020_Msg", resourceCulture);
            }
        }
        
        public static string RP_2040 {
            get {
                return ResourceManager.GetString("RP_2040", resourceCulture);
            }
        }
        
        public static string RP_2040_Msg {
            get {
                return ResourceManager.GetString("RP_2040_Msg", resourceCulture);
            }
        }
        
        public static string RP_2045 {
            get {
                return ResourceManager.GetString("RP_2045", resourceCulture);
            }
        }
        
        public static string RP_2045_Msg {
            get {
                return ResourceManager.GetString("RP_2045_Msg", resourceCulture);
            }
        }
        
        public static string RP_3000 {
            get {
                return ResourceManager.GetString("RP_3000", resourceCulture);
            }
        }
        
        public static string RP_3000_Msg {
            get {
                return ResourceManager.GetString("RP_3000_Msg", resourceCulture);
            }
        }
        
        public static string RP_4000 {
            get {
                return ResourceManager.GetString("RP_4000", resourceCulture);
            }
        }
        
        public static string RP_4000_Msg {
            get {
                return ResourceManager.GetString("RP_4000_Msg", resourceCulture);
            }
        }
        
        public static string RP_4001 {
            get {
                return ResourceManager.GetString("RP_4001", resourceCulture);
            }
        }
        
        public static string RP_4001_Msg {
            get {
                return ResourceManager.GetString("RP_4001_Msg", resourceCulture);
            }
        }
        
        public static string RP_4020 {
            get {
                return ResourceManager.GetString("RP_4020", resourceCulture);
            }
        }
        
        public static string RP_4020_Msg {
            get {
                return ResourceManager.GetString("RP_4020_Msg", resourceCulture);
            }
        }
        
        public static string RP_4025 {
            get {
                return ResourceManager.GetString("RP_4025", resourceCulture);
            }
        }
        
        public static string RP_4025_Msg {
            get {
                return ResourceManager.GetString("RP_4025_Msg", resourceCulture);
            }
        }
        
        public static string RP_5000 {
            get {
                return ResourceManager.GetString("RP_5000", resourceCulture);
            }
        }
        
        public static string RP_5000_Msg {
            get {
                return ResourceManager.GetString("RP_5000_Msg", resourceCulture);
            }
        }
        
        public static string RP_5050 {
            get {
                return ResourceManager.GetString("RP_5050", resourceCulture);
            }
        }
        
        public static string RP_5050_Msg {
            get {
                return ResourceManager.GetString("RP_5050_Msg", resourceCulture);
            }
        }
        
        public static string RP_6000 {
            get {
                return ResourceManager.GetString("RP_6000", resourceCulture);
            }
        }
        
        public static string RP_6000_Msg {
            get {
                return ResourceManager.GetString("RP_6000_Msg", resourceCulture);
            }
        }
        
        public static string RP_9900 {
            get {
                return ResourceManager.GetString("RP_9900", resourceCulture);
            }
        }
        
        public static string RP_9900_Msg {
            get {
                return ResourceManager.GetString("RP_9900_Msg", resourceCulture);
            }
        }
        
        public static string RP_9950 {
            get {
                return ResourceManager.GetString("RP_9950", resourceCulture);
            }
        }
        
        public static string RP_9950_Msg {
            get {
                return ResourceManager.GetString("RP_9950_Msg", resourceCulture);
            }
        }
        
        public static string RP_XXXX {
            get {
                return ResourceManager.GetString("RP_XXXX", resourceCulture);
            }
        }
        
        public static string RP_XXXX_Msg {
            get {
                return ResourceManager.GetString("RP_XXXX_Msg", resourceCulture);
            }
        }
    }
}
