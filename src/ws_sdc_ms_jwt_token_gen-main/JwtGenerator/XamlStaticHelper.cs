namespace XamlStaticHelperNamespace {
    using System.CodeDom.Compiler;
    using System.Xaml;
    using System.Collections.Generic;
    using System;
    using System.Reflection;

    [GeneratedCodeAttribute("XamlBuildTask", "16.0.0.0")]
    internal class _XamlStaticHelper {
        private static System.WeakReference schemaContextField;
        
        private static System.Collections.Generic.IList<System.Reflection.Assembly> assemblyListField;
        
        internal static System.Xaml.XamlSchemaContext SchemaContext {
            get {
                System.Xaml.XamlSchemaContext schemaContext = null;
                if ((schemaContextField != null)) {
                    schemaContext = ((System.Xaml.XamlSchemaContext)(schemaContextField.Target));
                    if ((schemaContext != null)) {
                        return schemaContext;
                    }
                }
                if ((AssemblyList.Count > 0)) {
                    schemaContext = new System.Xaml.XamlSchemaContext(AssemblyList);
                }
                else {
                    schemaContext = new System.Xaml.XamlSchemaContext();
                }
                schemaContextField = new System.WeakReference(schemaContext);
                return schemaContext;
            }
        }
        
        internal static System.Collections.Generic.IList<System.Reflection.Assembly> AssemblyList {
            get {
                if ((assemblyListField == null)) {
                    assemblyListField = LoadAssemblies();
                }
                return assemblyListField;
            }
        }
        
        private static System.Collections.Generic.IList<System.Reflection.Assembly> LoadAssemblies() {
            System.Collections.Generic.List<System.Reflection.Assembly> list = new System.Collections.Generic.List<System.Reflection.Assembly>();
            list.Add(Load("Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            list.Add(Load("mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            list.Add(Load("System.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System.Data, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System.Runtime.Serialization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System.ServiceModel.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            list.Add(Load("System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System.Xaml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("System.Xml.Linq, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            list.Add(Load("FluentCommandLineParser, Version=1.4.3.0, Culture=neutral, PublicKeyToken=null"));
            list.Add(Load("SdcJwtTokenLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
            list.Add(System.Reflection.Assembly.GetExecutingAssembly());
            return list;
        }
        
        private static System.Reflection.Assembly Load(string assemblyNameVal) {
            System.Reflection.AssemblyName asmName = new System.Reflection.AssemblyName(assemblyNameVal);
            byte[] publicKeyToken = asmName.GetPublicKeyToken();
            System.Reflection.Assembly asm = null;
            try {
                asm = System.Reflection.Assembly.Load(asmName.FullName);
            }
            catch (System.Exception ) {
                System.Reflection.AssemblyName tmpAsmName = new System.Reflection.AssemblyName(asmName.Name);
                if ((publicKeyToken != null)) {
                    tmpAsmName.SetPublicKeyToken(publicKeyToken);
                }
                asm = System.Reflection.Assembly.Load(tmpAsmName);
            }
            return asm;
        }
    }
}
