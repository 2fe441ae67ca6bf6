/*
 * Rewrites serialized type names containing "NvdbNetworkEditor" to the same short name in
 * Cyvovo.Beldalio.Core.AFP.Graphic in assembly Beldalio.Core.AFP; other names resolve unchanged.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using log4net;
using Cyvovo.Beldalio.Core.AFP.PublicInterface;
using Cyvovo.Beldalio.Core.UI.SystemEditor;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    internal class BackwardCompatibleSerializerBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Keeps only the text after the last dot, so "X.NvdbNetworkEditor.Foo" becomes
            // "Cyvovo.Beldalio.Core.AFP.Graphic.Foo".
            if (typeName.IndexOf("NvdbNetworkEditor") >= 0)
            {
                assemblyName = "Beldalio.Core.AFP";

                // With no dot, LastIndexOf returns -1 and Substring(0) keeps the whole name.
                int i = typeName.LastIndexOf('.');
                string tn = typeName.Substring(i + 1);

                typeName = "Cyvovo.Beldalio.Core.AFP.Graphic." + tn;
            }

            // Type.GetType returns null rather than throwing when this name cannot be resolved.
            return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
        }
        
        //singleton
        public static BackwardCompatibleSerializerBinder Instance = new BackwardCompatibleSerializerBinder();
    }
}
