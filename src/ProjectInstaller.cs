/*
 * RunInstaller(true) lets installation tools run this class; its constructor applies the
 * designer-generated installer settings.
 */
using System.ComponentModel;

namespace LoraNetWSV2
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
