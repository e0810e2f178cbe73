using FluentValidation;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    public class ConnectionSettingsHostViewModelValidator : AbstractValidator<ConnectionSettingsHostViewModel>
    {
        public ConnectionSettingsHostViewModelValidator(FactoryBasedValidator factoryBasedValidator)
        {
            DefaultValidatorOptions.When<ConnectionSettingsHostViewModel, IConnectionSettingsViewModel>(
                    DefaultValidatorOptions.WithMessage(RuleFor(b => b.ConnectionSettings).NotNull(), "no connection settings set !"), b => b.ConnectionSettingsAreRequired);
            
            // Runs only when settings are required and present, so a null value reports only the
            // "no connection settings" failure from the rule above.
            DefaultValidatorOptions.When<ConnectionSettingsHostViewModel, IConnectionSettingsViewModel>(
                     DefaultValidatorOptions.WithMessage(RuleFor(b => b.ConnectionSettings)
                     .SetValidator(factoryBasedValidator),
                     "connection settings invalid !"), b => b.ConnectionSettings != null && b.ConnectionSettingsAreRequired );
            
        }

      
    }
}
