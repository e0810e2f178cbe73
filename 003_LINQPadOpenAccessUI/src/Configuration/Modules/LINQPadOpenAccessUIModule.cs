using FluentValidation;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.UI.Services;
using LINQPad.OpenAccess.UI.ViewModel;
using LINQPad.OpenAccess.UI.ViewModel.Validators;
using Ninject.Modules;

namespace LINQPad.OpenAccess.UI.Configuration.Modules
{
    /// <summary>
    /// Binds the connection dialog's services, view models and validators. The driver's service
    /// locator loads it from this assembly.
    /// </summary>
    public class LINQPadOpenAccessUIModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IDataContextUserInteractionService>().To<DataContextUserInteractionService>();
            Bind<IUserInteractionService>().To<UserInteractionService>();

            Bind<IValidatorFactory>().To<NinjectValidatorFactory>();
            Bind<FactoryBasedValidator>().ToSelf();
            Bind<IValidator<BasicSettingsViewModel>>().To<BasicSettingsViewModelValidator>();
            Bind<IValidator<BackendSettingsViewModel>>().To<BackendSettingsViewModelValidator>();
            Bind<IValidator<ConnectionSettingsHostViewModel>>().To<ConnectionSettingsHostViewModelValidator>();
            Bind<IValidator<CustomConnectionSettingsViewModel>>().To<CustomConnectionSettingsViewModelValidator>();

            Bind<IValidator<PredefinedConnectionSettingsViewModel>>().To<PredefinedConnectionSettingsViewModelValidator>();

            // The first that can load a connection's settings is chosen, so the predefined one comes first.
            Bind<IConnectionSettingsViewModel>().To<PredefinedConnectionSettingsViewModel>();
            Bind<IConnectionSettingsViewModel>().To<CustomConnectionSettingsViewModel>();
            Bind<DriverSettingsViewModel>().ToSelf();
            Bind<BasicSettingsViewModel>().ToSelf();
            Bind<BackendSettingsViewModel>().ToSelf();
            Bind<ConnectionSettingsHostViewModel>().ToSelf();
        }
    }
}
