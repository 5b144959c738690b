/*
 * Part of the workflow activity class; BeforeInitializeComponent loads its XAML once, through
 * ActivityXamlServices, into this instance.
 */
using System.Activities;
using System.Runtime;

namespace JwtGenerator
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class Workflow1 : System.Activities.Activity, System.ComponentModel.ISupportInitialize
    {
        private bool _contentLoaded;
        
        private void BeforeInitializeComponent(ref bool isInitialized)
        {
            if (isInitialized) {
                return;
            }
            System.Activities.XamlIntegration.ActivityXamlServices.InitializeComponent(typeof(JwtGenerator.Workflow1), this);
            isInitialized = true;
        }
    }
}
