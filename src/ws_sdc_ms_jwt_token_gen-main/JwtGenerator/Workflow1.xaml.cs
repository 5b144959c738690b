namespace JwtGenerator {
    
    public partial class Workflow1 {

        #region ISupportInitialize

        [System.CodeDom.Compiler.GeneratedCodeAttribute("XamlBuildTask", "16.0.0.0")]
        public Workflow1 () {
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("XamlBuildTask", "16.0.0.0")]
        public void InitializeComponent() {
          
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            bool isInitialized = false;
            BeforeInitializeComponent(ref isInitialized);

            if (isInitialized) {
                return;
            }

            string resourceName = this.FindResource();
            global::System.IO.Stream s = typeof(Workflow1).Assembly.GetManifestResourceStream(resourceName);
            global::System.Xml.XmlReader xmlReader = null;
            global::System.Xaml.XamlReader xamlReader = null;
            global::System.Xaml.XamlObjectWriter objectWriter = null;
            try {
                global::System.Xaml.XamlSchemaContext schemaContext = XamlStaticHelperNamespace._XamlStaticHelper.SchemaContext;

                xmlReader = global::System.Xml.XmlReader.Create(s);
                global::System.Xaml.XamlXmlReaderSettings readerSettings 
                    = new System.Xaml.XamlXmlReaderSettings();
                readerSettings.LocalAssembly 
                    = global::System.Reflection.Assembly.GetExecutingAssembly();
                readerSettings.AllowProtectedMembersOnRoot = true;
                
                xamlReader 
                    = new global::System.Xaml.XamlXmlReader(xmlReader, schemaContext, readerSettings);

                global::System.Xaml.XamlObjectWriterSettings writerSettings 
                    = new global::System.Xaml.XamlObjectWriterSettings();
                writerSettings.RootObjectInstance = this;
                writerSettings.AccessLevel 
                    = global::System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(Workflow1));
                
                
                objectWriter = new global::System.Xaml.XamlObjectWriter(schemaContext, writerSettings);

               global::System.Xaml.XamlServices.Transform(xamlReader, objectWriter);
            }
            finally {
                if ((xmlReader != null)) {
                    ((global::System.IDisposable)(xmlReader)).Dispose();
                }
                if ((xamlReader != null)) {
                    ((global::System.IDisposable)(xamlReader)).Dispose();
                }
                if ((objectWriter != null)) {
                    ((global::System.IDisposable)(objectWriter)).Dispose();
                }
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("XamlBuildTask", "16.0.0.0")]
        private string FindResource() {
            string[] resources = typeof(Workflow1).Assembly.GetManifestResourceNames();

            foreach (string res in resources)
            {
                if (res.Contains(".Workflow1.g.xaml") || res.Equals("Workflow1.g.xaml")) {
                    return res;
                }
            }

            throw new System.InvalidOperationException("Resource not found.");
            
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("XamlBuildTask", "16.0.0.0")]
        void System.ComponentModel.ISupportInitialize.BeginInit() {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("XamlBuildTask", "16.0.0.0")]
        void System.ComponentModel.ISupportInitialize.EndInit() {
            InitializeComponent();
        }
        #endregion
    }
}
