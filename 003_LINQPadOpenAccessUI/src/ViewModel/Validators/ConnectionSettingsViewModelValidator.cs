/*
 * Requires a name and a provider on any connection settings view model. The name rule keeps
 * FluentValidation's default message, while the provider rule sets its own text.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    public class ConnectionSettingsViewModelValidator<TSettings> : AbstractValidator<TSettings> where TSettings : IConnectionSettingsViewModel
    {
        public ConnectionSettingsViewModelValidator()
        {
            RuleFor(e => e.Name).NotEmpty();
            RuleFor(e => e.ProviderName).NotEmpty().WithMessage("No provider set !");
        }
    }
}
