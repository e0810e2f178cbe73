/*
 * Lets the user pick an application config file or an assembly with the system open-file dialog.
 * Both go through one helper and differ only in title and filter.
 */
using Microsoft.Win32;

namespace LINQPad.OpenAccess.UI.Services
{
    /// <summary>
    /// Asks for the files with the standard open-file dialog; false when the user cancels.
    /// </summary>
    public class UserInteractionService : IUserInteractionService
    {
        private static bool TryChooseFile(string title, string filter, out string path)
        {
            var dialog = new OpenFileDialog
            {
                Title = title,
                Filter = filter,
                CheckFileExists = true,
                Multiselect = false
            };
            // Only a true dialog result takes the file name, so cancelling leaves path null and
            // the method returns false.
            path = dialog.ShowDialog() == true ? dialog.FileName : null;
            return path != null;
        }

        public bool TryChooseAppConfig(out string path)
        {
            return TryChooseFile("Choose the application config file", "Config files (*.config)|*.config|All files (*.*)|*.*", out path);
        }

        public bool TryChooseAssembly(out string path)
        {
            return TryChooseFile("Choose the assembly with the context", "Assemblies (*.dll;*.exe)|*.dll;*.exe|All files (*.*)|*.*", out path);
        }
    }
}
