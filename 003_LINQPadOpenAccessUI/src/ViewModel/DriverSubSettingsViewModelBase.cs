using System.Linq;
using FluentValidation;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// Base of the parts of the driver settings: knows its owner and validates itself with its
    /// validator.
    /// </summary>
    public abstract class DriverSubSettingsViewModelBase<T> : ViewModelBase
        where T : DriverSubSettingsViewModelBase<T>
    {
        private readonly IValidator<T> _validator;
        private DriverSettingsViewModel? _owner;
        private string[] _validationErrors = new string[0];

        protected DriverSubSettingsViewModelBase(IValidator<T> validator)
        {
            Guard.ArgumentNotNull(validator, nameof(validator));
            _validator = validator;
        }

        public DriverSettingsViewModel? Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                if (!ReferenceEquals(_owner, value))
                {
                    var oldOwner = _owner;
                    _owner = value;
                    OnPropertyChanged(() => Owner);
                    OnOwnerChanged(value, oldOwner);
                }
            }
        }

        public string[] ValidationErrors
        {
            get
            {
                return _validationErrors;
            }
        }

        public bool IsValid
        {
            get
            {
                return _validationErrors.Length == 0;
            }
        }

        protected virtual void OnOwnerChanged(DriverSettingsViewModel? newOwner, DriverSettingsViewModel? oldOwner)
        {
        }

        /// <summary>
        /// Validates again and lets the owner validate the whole dialog.
        /// </summary>
        protected void Invalidate()
        {
            Validate();
            _owner?.OnSettingsInvalidated();
        }

        /// <summary>
        /// Runs the validator and keeps its messages in <see cref="ValidationErrors"/>.
        /// </summary>
        public virtual bool Validate()
        {
            _validationErrors = _validator.Validate((T)this).Errors.Select(e => e.ErrorMessage).ToArray();
            OnPropertyChanged(() => ValidationErrors);
            OnPropertyChanged(() => IsValid);
            return IsValid;
        }
    }
}
