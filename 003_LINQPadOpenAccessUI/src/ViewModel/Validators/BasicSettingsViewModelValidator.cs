/*
 * Validates the basic settings view model with FluentValidation rules declared in the constructor.
 * Each existence check is skipped while its path is blank, so an empty path reports only its
 * missing-path message. The constructor check on the context type runs only once a type is
 * selected, and its message is built from a format string plus arguments read from the model being
 * validated.
 */
using System;
using System.Linq;
using FluentValidation;
using LINQPad.OpenAccess.Metadata;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.UI.ViewModel.Validators
{
    public class BasicSettingsViewModelValidator : AbstractValidator<BasicSettingsViewModel>
    {
        private Func<BasicSettingsViewModel, bool> IsEmpty(Func<BasicSettingsViewModel, string> propertySelector)
        {
            return (e => string.IsNullOrWhiteSpace(propertySelector(e)));
        }
          
        /// <summary>
        /// A null type fails here, but the rule that calls this only runs when a type is selected,
        /// so the NotNull rule reports that case instead.
        /// </summary>
        private bool ProvideAtLeastOneUsableConstructor(IContextTypeInfo contextTypeInfo)
        {
            return contextTypeInfo != null && (contextTypeInfo.HasCustomConstructor || contextTypeInfo.HasDefaultConstructor);
        }

        private string GetCtorMissingErrorFormat()
        {
            // The doubled braces survive this first format as a literal "{0}", giving
            // "{0}(String,BackendConfiguration,MetadataSource)" so the context type name can be
            // filled in later; for a type named Ctx the message lists "Ctx()" and
            // "Ctx(String,BackendConfiguration,MetadataSource)".
            string customCtorSignature = string.Format("{{0}}({0},{1},{2})", typeof(string).Name, typeof(BackendConfiguration).Name, typeof(MetadataSource).Name);
            string defaultCtorSignature = "{0}()";
            string errorFormat =
                string.Format(
                    "The context type needs to provide at least one of the following constructors:\n - {0}\n -{1}",
                    defaultCtorSignature, customCtorSignature);

            return errorFormat;
        }

        /// <summary>
        /// Each selector yields one argument for the format in order, so its single entry fills the
        /// "{0}" placeholders with the selected type's name.
        /// </summary>
        private Func<BasicSettingsViewModel, object>[] GetCtorMissingErrorFormatArgs()
        {
            return new Func<BasicSettingsViewModel, object>[]
                {
                    (o => o.SelectedContextType != null ? o.SelectedContextType.Name : null)
                };
        }

        public BasicSettingsViewModelValidator()
        {
            RuleFor(b => b.AssemblyFilePath).NotEmpty().WithMessage("no assembly file path set !");
            // Skipped for a blank path so only the NotEmpty message above is shown, not a second
            // invalid-path error.
            RuleFor(b => b.AssemblyFilePathExists).Equal(true).Unless(IsEmpty(e => e.AssemblyFilePath)).WithMessage("the assembly file path is invalid !");
           
            // A config file is only demanded when the default constructor is used.
            RuleFor(b => b.AppConfigFilePath).NotEmpty().When(
                 b => b.UseDefaultConstructor).WithMessage("an application config file is required for the default constructor !");
           
            RuleFor(b => b.AppConfigFilePathExists).Equal(true).Unless(IsEmpty(e => e.AppConfigFilePath)).WithMessage("the application config file path is invalid !");

            RuleFor(b => b.SelectedContextType).NotNull().WithMessage("no context type set !");
            RuleFor(b => b.SelectedContextType).Must(
                       ProvideAtLeastOneUsableConstructor)
                       .WithMessage(b => string.Format(GetCtorMissingErrorFormat(), GetCtorMissingErrorFormatArgs().Select(f => f(b)).ToArray()))
            .When(p => p.SelectedContextType != null);
            
            
            // A metadata source must be chosen only when neither the default metadata source nor
            // the default constructor is in use.
            RuleFor(b => b.SelectedMetadataSource).NotNull().Unless(b => b.UseDefaultMetadataSource || b.UseDefaultConstructor)
                .WithMessage("no metadata source set !");
        }
       
    }

  

}
