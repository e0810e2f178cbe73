using FluentValidation;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    public class CustomConnectionSettingsViewModelValidator : ConnectionSettingsViewModelValidator<CustomConnectionSettingsViewModel>
    {
        public CustomConnectionSettingsViewModelValidator()
        {
            // The driver has no connection string to use without one.
            RuleFor(e => e.ConnectionString).NotEmpty().WithMessage("no connection string set !");
        }
    }
}
