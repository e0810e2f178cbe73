/*
 * Lets the user pick an assembly, parses it into context types and metadata sources, keeps the
 * chosen entries consistent with those lists, and reads or writes the choices to the connection
 * info and driver settings. Setting AssemblyFilePath calls Refresh, which parses the file and
 * assigns ContextTypes and then MetadataSources. Those setters re-resolve the current selection
 * against the new lists. Changing SelectedContextType resets the metadata source choice, pushes
 * the type's default backend into the owner's backend settings and calls Invalidate.
 * TryLoadSettingsFrom sets the assembly path first, because the later selections search the lists
 * that parsing fills.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using FluentValidation;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Metadata;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.UI.Commands;
using LINQPad.OpenAccess.UI.Services;
using Telerik.OpenAccess;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// Holds the assembly, context type, metadata source, app config and default constructor part
    /// of the driver settings as bindable properties.
    /// </summary>
    public class BasicSettingsViewModel : DriverSubSettingsViewModelBase<BasicSettingsViewModel>, IPersistableSettingsViewModel<DriverSettings>
    {
        #region Fields (14)

        /// <summary>
        /// The three command fields are created lazily by their command properties and stay null
        /// until first read, which is why RaiseCanExecuteChangedForCommands checks each one for
        /// null.
        /// </summary>
        private DelegateCommand<object> __chooseAssemblyCommand;
        private DelegateCommand<object> __refreshCommand;
        private DelegateCommand<object> __chooseAppConfigCommand;
        private IUserInteractionService _userInteractionService;
        private IBackendService _backendService;
        /// <summary>
        /// Several derived properties read this field directly rather than through
        /// SelectedContextType.
        /// </summary>
        private IContextTypeInfo _selectedContextType;
        private IContextTypeInfo[] _contextTypes;
        private IMetadataSourceInfoWithSource _selectedMetadataSource;
        private IMetadataSourceInfoWithSource[] _metadataSources;
        /// <summary>
        /// Raw flag; the UseDefaultMetadataSource getter ANDs it with CanUseDefaultMetadataSource,
        /// so the flag can stay true while reading as false.
        /// </summary>
        private bool _useDefaultMetadataSource;
        private bool _useDefaultConstructor;
        private IAssemblyParser _assemblyParser;
        private string _appConfigFilePath;
        private string _assemblyFilePath;

        #endregion Fields


        #region CommandHandler (9)

        private bool ChooseAppConfig_CanExecute(object parameter)
        {
            return true;
        }

        private void ChooseAppConfig_Execute(object parameter)
        {
            if (_userInteractionService.TryChooseAppConfig(out string path))
            {
                AppConfigFilePath = path;
            }
        }

        private bool ChooseAssembly_CanExecute(object parameter)
        {
            return true;
        }

        private void ChooseAssembly_Execute(object parameter)
        {
            if (_userInteractionService.TryChooseAssembly(out string path))
            {
                AssemblyFilePath = path;
            }
        }

        private bool Refresh_CanExecute(object parameter)
        {
            // Only checks that the path is non-blank; Refresh itself clears the lists when the
            // file does not exist.
            return !string.IsNullOrWhiteSpace(AssemblyFilePath);
        }

        private void Refresh_Execute(object parameter)
        {
            Refresh();
        }

        /// <summary>
        /// Selects the parsed context type whose Type.FullName equals the given name, or clears the
        /// selection when there are no names or no types.
        /// </summary>
        private void SelectContextTypeByName(string? contextTypeName)
        {
            var contextTypes = _contextTypes;
            if (string.IsNullOrWhiteSpace(contextTypeName) ||
                contextTypes == null ||
                contextTypes.Length == 0)
            {
                SelectedContextType = null;
                return;
            }
            // Drops anything after the first comma, e.g. "Ns.MyContext, MyAssembly" becomes
            // "Ns.MyContext", which is then compared with Type.FullName.
            contextTypeName = contextTypeName.Split(new[] { ',' })[0];

            // No match yields null, and the SelectedContextType setter then also resets the
            // metadata source choice.
            SelectedContextType = contextTypes.FirstOrDefault(e => e.ContextType != null &&
                                                                   contextTypeName.Equals(e.ContextType.FullName));
        }

        /// <summary>
        /// Maps saved metadata source info onto the equal entry in the current list, using the
        /// equality comparer because loaded settings are not the same objects that parsing
        /// produced.
        /// </summary>
        private void SelectMetadataSourceByInfo(IMetadataSourceInfo? metadataSourceInfo)
        {
            if (metadataSourceInfo is null)
            {
                SelectedMetadataSource = null;
                // With nothing saved, fall back to the context type's default metadata source when
                // it has one.
                UseDefaultMetadataSource = CanUseDefaultMetadataSource;
                return;
            }

            var cmp = MetadataSourceInfoEqualityComparer.Default;
            SelectedMetadataSource =
                _metadataSources?.FirstOrDefault(t => cmp.Equals(t, metadataSourceInfo));

            // The default is used only when no listed source matched; this reads the field because
            // the property getter returns null while the default is in use.
            UseDefaultMetadataSource = _selectedMetadataSource is null && CanUseDefaultMetadataSource;
        }

        /// <summary>
        /// Copies the selected context type's default backend configuration into the owner's
        /// backend settings; without an owner or backend settings it does nothing.
        /// </summary>
        private void SyncDefaultBackendWithOwner(DriverSettingsViewModel? owner)
        {
            if (owner is not { BackendSettings: { } backendSettings })
            {
                return;
            }

            var config = _selectedContextType is null ? null : _selectedContextType.DefaultBackendConfiguration;
            if (config is null)
            {
                backendSettings.SetDefaultBackend(null, null);
                return;
            }

            // An unrecognised backend name still passes the provider name on, so the provider is
            // set while the backend stays null.
            if (!_backendService.TryGetBackendFromConfigurationName(config.Backend, out var backend))
            {
                backendSettings.SetDefaultBackend(null, config.ProviderName);
                return;
            }

            backendSettings.SetDefaultBackend(backend, config.ProviderName);
        }

        #endregion CommandHandler


        #region Other Methods (2)

        /// <summary>
        /// Lets bound controls re-query command availability; of the three commands, only Refresh's
        /// availability depends on state.
        /// </summary>
        protected virtual void RaiseCanExecuteChangedForCommands()
        {
            if (__chooseAssemblyCommand != null)
            {
                __chooseAssemblyCommand.RaiseCanExecuteChanged();
            }
            if (__chooseAppConfigCommand != null)
            {
                __chooseAppConfigCommand.RaiseCanExecuteChanged();
            }
            if (__refreshCommand != null)
            {
                __refreshCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A missing file yields AssemblyParseResult.Empty instead of calling the parser.
        /// </summary>
        protected virtual IAssemblyParseResult ParseAssemblyFile()
        {
            if (!AssemblyFilePathExists)
            {
                return AssemblyParseResult.Empty;
            }
            return _assemblyParser.Parse(AssemblyFilePath);
        }

        #endregion Other Methods

        public BasicSettingsViewModel(
            IAssemblyParser assemblyParser,
            IBackendService backendService,
            IUserInteractionService userInteractionService,
            IValidator<BasicSettingsViewModel> validator)
            : base(validator)
        {
            Guard.ArgumentNotNull(assemblyParser, nameof(assemblyParser));
            Guard.ArgumentNotNull(userInteractionService, nameof(userInteractionService));
            Guard.ArgumentNotNull(validator, nameof(validator));

            _assemblyParser = assemblyParser;
            _backendService = backendService;
            _userInteractionService = userInteractionService;
        }

        /// <summary>
        /// Refresh the backing data of the view model by parsing the assembly file
        /// </summary>
        public void Refresh()
        {
            // With no file, both lists are cleared and both selections are set to null. The
            // setters store empty arrays rather than null.
            if (!AssemblyFilePathExists)
            {
                ContextTypes = null;
                MetadataSources = null;

                SelectedMetadataSource = null;
                SelectedContextType = null;
                return;
            }

            // Assigns the context types before the metadata sources. If a new context type
            // instance is selected, its setter clears the metadata source before MetadataSources
            // re-resolves it.
            var result = ParseAssemblyFile();

            ContextTypes = result.ContextTypes;
            MetadataSources = result.MetadataSources;
        }

        #region Properties (17)

        public string? AppConfigFilePath
        {
            get
            {
                return _appConfigFilePath;
            }
            set
            {
                // AppConfigFilePathExists is derived from this path, so it is notified as well.
                if (_appConfigFilePath != value)
                {
                    _appConfigFilePath = value;
                    OnPropertyChanged(() => AppConfigFilePath);
                    OnPropertyChanged(() => AppConfigFilePathExists);

                    Invalidate();
                }
            }
        }

        public bool AppConfigFilePathExists
        {
            get
            {
                var path = AppConfigFilePath;
                // Hits the file system on every read.
                return !string.IsNullOrWhiteSpace(path) && File.Exists(path);
            }
        }

        public string? AssemblyFilePath
        {
            get
            {
                return _assemblyFilePath;
            }
            set
            {
                if (_assemblyFilePath != value)
                {
                    _assemblyFilePath = value;
                    OnPropertyChanged(() => AssemblyFilePath);
                    OnPropertyChanged(() => AssemblyFilePathExists);

                    // Re-parses immediately on a path change, so the lists match the new file
                    // before any later property is set. The commands are refreshed because
                    // Refresh's availability depends on the path.
                    Refresh();
                    RaiseCanExecuteChangedForCommands();
                }
            }
        }

        public bool AssemblyFilePathExists
        {
            get
            {
                var path = AssemblyFilePath;
                return !string.IsNullOrWhiteSpace(path) && File.Exists(path);
            }
        }

        public bool CanUseDefaultConstructor
        {
            get
            {
                // False while no context type is selected.
                return _selectedContextType != null && _selectedContextType.HasDefaultConstructor;
            }
        }

        public bool CanUseDefaultMetadataSource
        {
            get
            {
                return _selectedContextType != null && _selectedContextType.DefaultMetadataSource != null;
            }
        }

        public IContextTypeInfo[]? ContextTypes
        {
            get
            {
                return _contextTypes;
            }
            private set
            {
                if (_contextTypes != value)
                {
                    // A null value is stored as an empty array, so after the first assignment the
                    // getter no longer returns null.
                    _contextTypes = value ?? new IContextTypeInfo[0];
                    OnPropertyChanged(() => ContextTypes);
                    OnPropertyChanged(() => HasContextTypes);

                    // Keeps an equal type when a selection exists and otherwise picks the first.
                    // For example, [A, B] with nothing selected picks A. A re-parse that yields an
                    // equal B' while B was selected picks B', and null when B is gone.
                    var selectedContextType = _selectedContextType;
                    if (selectedContextType is null)
                    {
                        selectedContextType = _contextTypes.Length == 0 ? null : _contextTypes[0];
                    }
                    else
                    {
                        var cmp = ContextTypeInfoEqualityComparer.Default;
                        selectedContextType = _contextTypes.FirstOrDefault(t => cmp.Equals(t, selectedContextType));
                    }
                    // The setter compares by reference, so an equal but new instance such as B'
                    // still runs every side effect, including resetting the metadata source.
                    SelectedContextType = selectedContextType;

                    RaiseCanExecuteChangedForCommands();
                }
            }
        }

        public bool HasContextTypes
        {
            get
            {
                return _contextTypes != null && _contextTypes.Length > 0;
            }
        }

        public bool HasMetadataSources
        {
            get
            {
                return _metadataSources != null && _metadataSources.Length > 0;
            }
        }

        public IMetadataSourceInfoWithSource[]? MetadataSources
        {
            get
            {
                return _metadataSources;
            }
            private set
            {
                if (_metadataSources != value)
                {
                    _metadataSources = value ?? new IMetadataSourceInfoWithSource[0];
                    OnPropertyChanged(() => MetadataSources);
                    OnPropertyChanged(() => HasMetadataSources);

                    // Re-resolves an existing explicit selection against the new list; the field
                    // is read so a selection hidden by default mode is still re-resolved.
                    var currentSource = _selectedMetadataSource;
                    if (currentSource is not null)
                    {
                        SelectMetadataSourceByInfo(currentSource);
                    }

                    RaiseCanExecuteChangedForCommands();
                }
            }
        }

        /// <summary>
        /// Runs on each context type change: it clears any explicit source and turns the default on
        /// exactly when the new type offers one.
        /// </summary>
        protected virtual void SelectMetadataSourceForContextType(IContextTypeInfo? contextType)
        {
            SelectedMetadataSource = null;
            UseDefaultMetadataSource = contextType != null && contextType.DefaultMetadataSource != null;
        }

        public IContextTypeInfo? SelectedContextType
        {
            get
            {
                return _selectedContextType;
            }
            set
            {
                // Reference comparison; equal instances from a re-parse still count as a change.
                if (!ReferenceEquals(_selectedContextType, value))
                {
                    _selectedContextType = value;
                    OnPropertyChanged(() => SelectedContextType);

                    // The metadata choice is reset before the notifications below, so bindings
                    // read values that already match the new type.
                    SelectMetadataSourceForContextType(value);

                    OnPropertyChanged(() => CanUseDefaultMetadataSource);
                    OnPropertyChanged(() => UseDefaultMetadataSource);
                    OnPropertyChanged(() => CanUseDefaultConstructor);
                    OnPropertyChanged(() => UseDefaultConstructor);

                    // Owner can be null before attachment; OnOwnerChanged repeats this sync when
                    // an owner arrives.
                    SyncDefaultBackendWithOwner(Owner);

                    Invalidate();

                    RaiseCanExecuteChangedForCommands();
                }
            }
        }

        public IMetadataSourceInfoWithSource? SelectedMetadataSource
        {
            get
            {
                // While the default is in use, the getter hides the stored choice but keeps it, so
                // turning the default off shows it again.
                if (UseDefaultMetadataSource)
                {
                    return null;
                }
                return _selectedMetadataSource;
            }
            set
            {
                if (!ReferenceEquals(_selectedMetadataSource, value))
                {
                    _selectedMetadataSource = value;
                    OnPropertyChanged(() => SelectedMetadataSource);

                    RaiseCanExecuteChangedForCommands();
                    Invalidate();
                }
            }
        }

        public bool UseDefaultConstructor
        {
            get
            {
                // The stored flag only counts when the selected type has a default constructor.
                return CanUseDefaultConstructor && _useDefaultConstructor;
            }
            set
            {
                if (_useDefaultConstructor != value)
                {
                    _useDefaultConstructor = value;
                    OnPropertyChanged(() => UseDefaultConstructor);
                    // AppConfigFilePath is notified too, so anything bound to it re-reads when
                    // this option toggles.
                    OnPropertyChanged(() => AppConfigFilePath);

                    RaiseCanExecuteChangedForCommands();
                    Invalidate();
                }
            }
        }

        public bool UseDefaultMetadataSource
        {
            get
            {
                return CanUseDefaultMetadataSource && _useDefaultMetadataSource;
            }
            set
            {
                if (_useDefaultMetadataSource != value)
                {
                    _useDefaultMetadataSource = value;
                    OnPropertyChanged(() => UseDefaultMetadataSource);
                    // The SelectedMetadataSource getter depends on this flag, so it is
                    // re-notified.
                    OnPropertyChanged(() => SelectedMetadataSource);

                    RaiseCanExecuteChangedForCommands();
                    Invalidate();
                }
            }
        }

        public ICommand ChooseAppConfigCommand
        {
            get
            {
                // Reading any command after disposal goes through ThrowIfDisposed before a command
                // can be created.
                ThrowIfDisposed();

                if (__chooseAppConfigCommand == null)
                {
                    __chooseAppConfigCommand = new DelegateCommand<object>(
                        ChooseAppConfig_Execute,
                        ChooseAppConfig_CanExecute);
                }

                return __chooseAppConfigCommand;
            }
        }

        public ICommand ChooseAssemblyCommand
        {
            get
            {
                ThrowIfDisposed();

                if (__chooseAssemblyCommand == null)
                {
                    __chooseAssemblyCommand = new DelegateCommand<object>(
                        ChooseAssembly_Execute,
                        ChooseAssembly_CanExecute);
                }

                return __chooseAssemblyCommand;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                ThrowIfDisposed();

                if (__refreshCommand == null)
                {
                    __refreshCommand = new DelegateCommand<object>(
                        Refresh_Execute,
                        Refresh_CanExecute);
                }

                return __refreshCommand;
            }
        }

        #endregion Properties

        /// <summary>
        /// Releases the resources of the view model.
        /// </summary>
        /// <param name="disposing">The value of <see langword="true"/> indicates that the <see cref="M:System.IDisposable.Dispose"/> method was called by user code; otherwise, <see langword="false"/> to indicate that the method was called by the runtime from inside the finalizer and should not reference other objects.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the created commands and drops the service references only on the explicit
            // dispose path, then lets the base class finish.
            if (disposing)
            {
                this.DisposeField(ref __chooseAssemblyCommand);
                this.DisposeField(ref __chooseAppConfigCommand);
                this.DisposeField(ref __refreshCommand);

                _backendService = null;
                _userInteractionService = null;
                _assemblyParser = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnOwnerChanged(DriverSettingsViewModel? newOwner, DriverSettingsViewModel? oldOwner)
        {
            base.OnOwnerChanged(newOwner, oldOwner);
            // Pushes the current default backend into a newly attached owner.
            SyncDefaultBackendWithOwner(newOwner);
        }

        #region IPersistableSettingsViewModel Members

        /// <summary>
        /// Returns false and changes nothing when either argument is null.
        /// </summary>
        public bool TryLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings source)
        {
            if (connectionInfo is null || source is null)
            {
                return false;
            }

            // Must come first, because the setter parses the assembly and fills the lists that the
            // next two calls search. The context type is chosen before the metadata source because
            // selecting a type resets that choice.
            AssemblyFilePath = connectionInfo.CustomTypeInfo.CustomAssemblyPath;
            SelectContextTypeByName(connectionInfo.CustomTypeInfo.CustomTypeName);
            SelectMetadataSourceByInfo(source.MetadataSource);
            AppConfigFilePath = connectionInfo.AppConfigPath;
            // A missing Initialization section reads as false, and the getter still gates the flag
            // by CanUseDefaultConstructor.
            UseDefaultConstructor = source.Initialization != null && source.Initialization.UseDefaultConstructor;

            return true;
        }

        public void WriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings target)
        {
            Guard.ArgumentNotNull(connectionInfo, nameof(connectionInfo));
            Guard.ArgumentNotNull(target, nameof(target));

            connectionInfo.CustomTypeInfo.CustomAssemblyPath = AssemblyFilePath;

            Type contextType;
            // Both names are cleared when no type is selected or the selected info carries no
            // Type.
            if (_selectedContextType is null || null == (contextType = _selectedContextType.ContextType))
            {
                connectionInfo.CustomTypeInfo.CustomTypeName = null;
                target.AssemblyQualifiedContextTypeName = null;
            }
            else
            {
                connectionInfo.CustomTypeInfo.CustomTypeName = contextType.FullName;
                // Uses only the simple assembly name, e.g. "Ns.MyContext, MyAssembly", with no
                // version or key.
                target.AssemblyQualifiedContextTypeName = string.Format("{0}, {1}",
                    contextType.FullName, contextType.Assembly.GetName().Name);
            }

            // An explicit source is written only when the default is not in use; null stands for
            // the default or no choice.
            target.MetadataSource = UseDefaultMetadataSource || _selectedMetadataSource is null ? null : new MetadataSourceSettings(_selectedMetadataSource);
            connectionInfo.AppConfigPath = AppConfigFilePath;
            // Creates the section when absent so the flag is always written.
            if (target.Initialization is null)
            {
                target.Initialization = new InitializationSettings();
            }
            target.Initialization.UseDefaultConstructor = UseDefaultConstructor;
        }

        #endregion
    }
}
