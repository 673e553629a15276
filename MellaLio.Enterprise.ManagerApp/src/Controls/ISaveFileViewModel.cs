using System;

namespace MellaLio.Enterprise.ManagerApp.Controls
{
    /// <summary>
    /// What SaveFileDialogControl needs of its view model: the dialog's settings, the request to
    /// show it, and where the chosen file name goes.
    /// </summary>
    public interface ISaveFileViewModel
    {
        string DisplayName { get; }
        string InitialDirectory { get; }
        bool OverwritePrompt { get; }
        string DefaultExt { get; }
        string Filter { get; }

        /// <summary>
        /// Receives the file chosen in the dialog; empty when the dialog was cancelled.
        /// </summary>
        void SelectFile(string fileName);

        event EventHandler RequestShow;
    }
}
