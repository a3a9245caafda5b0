/*
 * Wraps Microsoft.Win32.OpenFileDialog behind a factory: callers set only the start folder, filter
 * and title, then read the chosen path after ShowDialog.
 */
using Microsoft.Win32;

namespace WPF.Base.Extras
{
    /// <summary>
    /// Thin wrapper over the WPF open-file dialog.
    /// </summary>
    public class OpenFileDialogAdapter
    {
        private readonly OpenFileDialog _dialog;

        private OpenFileDialogAdapter(OpenFileDialog dialog)
        {
            _dialog = dialog;
        }

        public string FileName => _dialog.FileName;

        public static OpenFileDialogAdapter Create(string initialDirectory, string filter, string title)
        {
            return new OpenFileDialogAdapter(new OpenFileDialog
            {
                InitialDirectory = initialDirectory,
                Filter = filter,
                Title = title
            });
        }

        /// <summary>
        /// As with the WPF dialog, this returns true when the user picks a file and false on
        /// cancel; read FileName only after that.
        /// </summary>
        public bool? ShowDialog()
        {
            return _dialog.ShowDialog();
        }
    }
}
