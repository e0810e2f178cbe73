namespace LINQPad.OpenAccess.UI.Services
{
    /// <summary>
    /// Lets the user pick the files the connection dialog needs.
    /// </summary>
    public interface IUserInteractionService
    {
        bool TryChooseAppConfig(out string path);

        bool TryChooseAssembly(out string path);
    }
}
