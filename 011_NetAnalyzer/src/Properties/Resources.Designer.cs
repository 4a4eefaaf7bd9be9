namespace NetAnalyzer.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("NetAnalyzer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap Frame {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("Frame", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap link {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("link", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap Arp {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("Arp", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap ip {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("ip", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap icmp {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("icmp", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap udp {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("udp", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap tcp {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("tcp", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap IE {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("IE", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap Unknown {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("Unknown", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap doc {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("doc", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap qq {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("qq", resourceCulture));
            }
        }
        
        internal static System.Drawing.Bitmap app {
            get {
                return new System.Drawing.Bitmap(ResourceManager.GetStream("app", resourceCulture));
            }
        }
        
        internal static string CurrIndex {
            get {
                return ResourceManager.GetString("CurrIndex", resourceCulture);
            }
        }
        
        internal static string PacketIsFrist {
            get {
                return ResourceManager.GetString("PacketIsFrist", resourceCulture);
            }
        }
        
        internal static string PacketIsLast {
            get {
                return ResourceManager.GetString("PacketIsLast", resourceCulture);
            }
        }
        
        internal static string PacketDataIsNull {
            get {
                return ResourceManager.GetString("PacketDataIsNull", resourceCulture);
            }
        }
        
        internal static string NotificationForHelp {
            get {
                return ResourceManager.GetString("NotificationForHelp", resourceCulture);
            }
        }
    }
}
