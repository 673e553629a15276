using System;
using MellaLio.Enterprise.ManagerApp.Controls;
using MellaLio.Enterprise.ManagerApp.DataAccess;

namespace MellaLio.Enterprise.ManagerApp.ViewModel
{
    /// <summary>
    /// Exports the loaded configuration to the XML file chosen in a save dialog.
    /// </summary>
    public class ExportConfigurationViewModel : DialogViewModel, ISaveFileViewModel
    {
        public ExportConfigurationViewModel(IRepository repo)
            : base(repo)
        {
            DisplayName = Strings.ExportConfigurationViewModel_DisplayName;
        }

        public string InitialDirectory
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); }
        }

        public bool OverwritePrompt
        {
            get { return true; }
        }

        public string DefaultExt
        {
            get { return ".xml"; }
        }

        public string Filter
        {
            get { return Strings.ExportConfigurationViewModel_Filter; }
        }

        /// <summary>
        /// An empty name comes from a cancelled dialog and exports nothing.
        /// </summary>
        public void SelectFile(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
                _repo.ExportConfiguration(fileName);
        }
    }
}
