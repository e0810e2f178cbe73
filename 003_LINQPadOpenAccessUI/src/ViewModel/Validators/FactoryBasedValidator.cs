using FluentValidation;
using FluentValidation.Validators;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    /// <summary>
    /// Validates a property value with the validator that the factory gives for the value's own
    /// type; null and values without a validator pass.
    /// </summary>
    public class FactoryBasedValidator : PropertyValidator
    {
        private readonly IValidatorFactory _validatorFactory;

        public FactoryBasedValidator(IValidatorFactory validatorFactory)
        {
            Guard.ArgumentNotNull(validatorFactory, nameof(validatorFactory));
            _validatorFactory = validatorFactory;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            var value = context.PropertyValue;
            if (value is null)
            {
                return true;
            }
            var validator = _validatorFactory.GetValidator(value.GetType());
            return validator is null || validator.Validate(new ValidationContext<object>(value)).IsValid;
        }

        protected override string GetDefaultMessageTemplate()
        {
            return "'{PropertyName}' is not valid.";
        }
    }
}
