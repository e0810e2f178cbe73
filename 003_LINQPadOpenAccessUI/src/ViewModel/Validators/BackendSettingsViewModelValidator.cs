using FluentValidation;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    public class BackendSettingsViewModelValidator : AbstractValidator<BackendSettingsViewModel>
    {
        public BackendSettingsViewModelValidator()
        {
            // The driver needs a backend unless the context type's default one is used.
            RuleFor(b => b.SelectedBackend).NotNull().Unless(b => b.UseDefaultBackend).WithMessage("no backend set !");
        }
    }
}
