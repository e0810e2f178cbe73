/*
 * Checks the predefined-connection settings: a connection name must be chosen, and it must match
 * one of the connections that the view model lists in PredefinedConnections.
 */
using System.Linq;
using FluentValidation;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    public class PredefinedConnectionSettingsViewModelValidator : ConnectionSettingsViewModelValidator<PredefinedConnectionSettingsViewModel>
    {
        public PredefinedConnectionSettingsViewModelValidator()
        {
            // A blank name fails only this rule, because the Unless on the next rule skips the
            // lookup for null or whitespace names. The lookup compares names with ==, so they must
            // match exactly, case included: "shopconnection" fails against "ShopConnection".
            RuleFor(e => e.ConnectionName).NotEmpty().WithMessage("no predefined connection set !");
            // The driver reads the named connection string from the application config file.
            RuleFor(e => e.ConnectionName).Must((e, name) => e.PredefinedConnections.Any(c => c.Name == name))
                .Unless(e => string.IsNullOrWhiteSpace(e.ConnectionName))
                .WithMessage("the application config file has no such connection !");
        }
    }
}
