using System;
using FluentValidation;
using LINQPad.OpenAccess.Helpers;
using Ninject;
using Ninject.Syntax;

namespace LINQPad.OpenAccess.UI.Configuration
{
    /// <summary>
    /// Gives the validators bound in the kernel, or null for a type without one.
    /// </summary>
    public class NinjectValidatorFactory : ValidatorFactoryBase
    {
        private readonly IResolutionRoot _resolutionRoot;

        public NinjectValidatorFactory(IResolutionRoot resolutionRoot)
        {
            Guard.ArgumentNotNull(resolutionRoot, nameof(resolutionRoot));
            _resolutionRoot = resolutionRoot;
        }

        public override IValidator CreateInstance(Type validatorType)
        {
            return _resolutionRoot.TryGet(validatorType) as IValidator;
        }
    }
}
