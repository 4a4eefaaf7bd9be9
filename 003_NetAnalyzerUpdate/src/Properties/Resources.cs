using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace NetAnalyzer.Update.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources()
        {
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManagerInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new System.Resources.ResourceManager("NetAnalyzer.Update.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo ResourceCulture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return resourceCulture;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                resourceCulture = value;
            }
        }
    }
}
