/*
 * Requires connection settings when the host marks them as required and passes non-null settings
 * to the supplied validator.
 */
using FluentValidation;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    public class ConnectionSettingsHostViewModelValidator : AbstractValidator<ConnectionSettingsHostViewModel>
    {
        public ConnectionSettingsHostViewModelValidator(FactoryBasedValidator factoryBasedValidator)
        {
            RuleFor(b => b.ConnectionSettings).NotNull().WithMessage("no connection settings set !").When(b => b.ConnectionSettingsAreRequired);
            
            // Runs only when settings exist and are required, so a missing value gets just the
            // NotNull message.
            RuleFor(b => b.ConnectionSettings)
                     .SetValidator(factoryBasedValidator)
                     .WithMessage("connection settings invalid !").When(b => b.ConnectionSettings != null && b.ConnectionSettingsAreRequired );
            
        }

      
    }
}
