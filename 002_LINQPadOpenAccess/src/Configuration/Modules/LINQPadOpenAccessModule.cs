/*
 * Registers the driver's services with the dependency injection kernel: data context services,
 * assembly and reflection metadata lookup, and backend and connection string services, with each
 * interface mapped to one implementation except the metadata source locator.
 */
using LINQPad.OpenAccess.Metadata;
using LINQPad.OpenAccess.Metadata.Reflection;
using LINQPad.OpenAccess.Metadata.Reflection.Adapters;
using LINQPad.OpenAccess.Metadata.Reflection.Locators;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Services.Builders;
using Ninject.Modules;

namespace LINQPad.OpenAccess.Configuration.Modules
{
    /// <summary>
    /// Binds the driver's services; the dialog's services come from the UI assembly's own module.
    /// </summary>
    public class LINQPadOpenAccessModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IDataContextServices>().To<DataContextServices>();
            Bind<IDataContextSchemaProvider>().To<DataContextSchemaProvider>();
            Bind<IDataContextInitializationService>().To<DataContextInitializationService>();
            // Singleton scope makes every request share one factory for the kernel's lifetime,
            // while the other bindings use the default transient scope and give a new instance per
            // request.
            Bind<IDataContextCustomMemberProviderFactory>().To<DataContextCustomMemberProviderFactory>().InSingletonScope();
            Bind<IDataContextConnectionDescriptionProvider>().To<DataContextConnectionDescriptionProvider>();
            Bind<IDataContextSettingsRepository>().To<DataContextSettingsRepository>();

            Bind<IAssemblyParser>().To<AssemblyParser>();
            Bind<IContextTypeLocator>().To<ContextTypeLocator>();
            // There are three bindings for one interface: resolving all of them yields the
            // attribute, fluent and XML locators together, while a request for a single instance
            // finds more than one match.
            Bind<IMetadataSourceLocator>().To<AttributesMetadataSourceLocator>();
            Bind<IMetadataSourceLocator>().To<FluentMetadataSourceLocator>();
            Bind<IMetadataSourceLocator>().To<XmlMetadataSourceLocator>();
            Bind<IReflectionService>().To<ReflectionService>();
            Bind<IContextTypeInfoAdapter>().To<ContextTypeInfoAdapter>();

            Bind<IBackendService>().To<BackendService>();
            Bind<IConnectionStringBuilderFactory>().To<ConnectionStringBuilderFactory>();
            Bind<IConnectionStringBuilder>().To<PredefinedConnectionStringBuilder>();
            Bind<IApplicationConfigService>().To<ApplicationConfigService>();
        }
    }
}
