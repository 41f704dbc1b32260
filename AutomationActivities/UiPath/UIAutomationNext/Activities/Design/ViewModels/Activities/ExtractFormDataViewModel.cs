/*
 * Designer view model for an activity that discovers the fields of a form in a target application
 * and turns them into an output type with one string property per field. Clicking the discover
 * button runs DiscoverAsync, which checks login, gets field names through DiscoverFieldsAsync,
 * maps them to unique property names with GetFieldMappings and stores the result in FieldMappings.
 * A rule on FieldMappings then runs UpdateTypeAsync, which switches the output to object when
 * there are no mappings, or to a custom type keyed by GetTypeHash and built by
 * CreateEntitiesBundleAsync. The service fields stay null until InitializeAsync has run, and
 * UpdateState keeps the button and message in step with IsDiscovering.
 */
using System;
using System.Activities.DesignViewModels;
using System.Activities.ViewModels;
using System.Activities.ViewModels.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities
{
    /// <summary>
    /// T only types the FormData out argument; the type the designer actually uses is chosen later
    /// through the static and custom type services.
    /// </summary>
    internal class ExtractFormDataViewModel<T> : TargetActivityViewModel
    {
        /// <summary>
        /// Prepended to the hash to form the bundle name; for example, hash "042" gives bundle
        /// "fd042".
        /// </summary>
        private const string BundleNamePrefix = "fd";
        /// <summary>
        /// Name of the generated entity and of the custom type; it is also reserved, so a field
        /// whose property name equals it gets an underscore prefix in GetFieldMappings.
        /// </summary>
        private const string TypeName = "FormData";
        /// <summary>
        /// Upper bound applied to the joined field list shown in Message.
        /// </summary>
        private const int MaxMessageLength = 300;

        private IProjectBusyService _projectBusyService;
        private IDiscoverFieldsService _discoverFieldsService;
        private IAccessProviderService _accessProviderService;
        private IWindowService _windowService;

        private bool _isDiscovering;
        /// <summary>
        /// Read once in InitializeAsync; when false, ConfigurePropertiesAsync shows a warning
        /// instead of the controls, and DiscoverAsync and both MorphAsync overloads return early.
        /// </summary>
        private bool _isCustomTypeGenerationSupported;

        public ExtractFormDataViewModel(IDesignServices services)
            : this(services, PlatformInitializer.CreatePlatformInitializer())
        {
        }

        public ExtractFormDataViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
            : base(services, platformInitializer)
        {
        }


        /// <summary>
        /// Maps each discovered field name to its generated property name; assigning it fires
        /// UpdateTypeAsync through the rule registered in ConfigureRulesAsync.
        /// </summary>
        [DesignProperty(IsVisible = false)]
        public DesignProperty<IDictionary<string, string>> FieldMappings { get; set; }


        /// <summary>
        /// Shows either the progress text during discovery or the list of discovered fields.
        /// </summary>
        [DesignProperty(IsPrincipal = true, IsVisible = true, RowIdx = 0, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignProperty<string> Message { get; set; }



        [LocalizedDisplayName(nameof(Properties.UiPath_UIAutomationNext.DiscoverFields))]
        [DesignProperty(IsPrincipal = true, IsVisible = true, RowIdx = 1, ColumnIdx = 0)]
        [WidgetType("ActionButton")]
        [NotMappedProperty]
        public System.Activities.DesignViewModels.DesignProperty DiscoverFields { get; set; }


        [LocalizedCategory(nameof(Properties.UiPath_UIAutomationNext.CategoryOutput))]
        [LocalizedDisplayName(nameof(Properties.UiPath_UIAutomationNext.PropertySemanticFormData))]
        [LocalizedDescription(nameof(Properties.UiPath_UIAutomationNext.SemanticFormDataToolTip))]
        [DesignProperty(IsPrincipal = true, IsVisible = true, RowIdx = 2, ColumnIdx = 0)]
        public DesignOutArgument<T> FormData { get; set; }


        public bool IsDiscovering
        {
            get => _isDiscovering;
            // Skipping equal values avoids redundant UpdateState calls; DiscoverAsync sets it true
            // and then false, which refreshes the controls twice.
            private set
            {
                if (_isDiscovering == value)
                {
                    return;
                }

                _isDiscovering = value;

                UpdateState();
            }
        }

        protected override async ValueTask InitializeAsync()
        {
            await base.InitializeAsync();

            _projectBusyService = Resolver.Get<IProjectBusyService>();
            _discoverFieldsService = Resolver.Get<IDiscoverFieldsService>();
            _accessProviderService = Resolver.Get<IAccessProviderService>();
            _windowService = Resolver.Get<IWindowService>();
            // Cached here, so later checks do not query the service again.
            _isCustomTypeGenerationSupported = Resolver.Get<IStudioService>().IsCustomTypeGenerationSupported;
        }

        protected override async ValueTask ConfigurePropertiesAsync()
        {
            await base.ConfigurePropertiesAsync();

            Message.Widget = new TextBlockWidget() { Level = "info" };
            Message.AlwaysRaiseNotifyPropertyChanged = true;

            DiscoverFields.AlwaysRaiseNotifyPropertyChanged = true;

            // Returning before UpdateState is needed because UpdateState would overwrite the
            // warning text and visibility set here.
            if (!_isCustomTypeGenerationSupported)
            {
                Logger.Error?.Write("[EFD]: Morph is not supported by Studio. Activity can not be used on this Studio.");

                Message.Widget = new TextBlockWidget { Level = "warning" };
                Message.IsVisible = true;
                Message.Value = Properties.UiPath_UIAutomationNext.ActivitySupportedInStudio2310;

                FormData.IsVisible = false;
                DiscoverFields.IsVisible = false;

                return;
            }

            UpdateState();
        }

        protected override async ValueTask ConfigureRulesAsync()
        {
            await base.ConfigureRulesAsync();

            // The button runs discovery, and any change to FieldMappings regenerates the output
            // type.
            RegisterRuleForProperty(DiscoverFields, DiscoverAsync);
            RegisterRuleForProperty(FieldMappings, UpdateTypeAsync);
        }


        private void UpdateState()
        {
            // The button is hidden while discovery runs, which together with the guard in
            // DiscoverAsync keeps runs from overlapping.
            DiscoverFields.IsVisible = IsValidScope && !IsDiscovering;
            // Visible while discovering or once mappings exist; a null FieldMappings value counts
            // as no mappings.
            Message.IsVisible = IsValidScope && (IsDiscovering || (FieldMappings.Value?.Any() ?? false));
            Message.Value = IsDiscovering ? Properties.UiPath_UIAutomationNext.DiscoveringFormFields : GetFieldsMessage();
        }

        private async Task DiscoverAsync()
        {
            // A click that arrives during a running discovery is ignored.
            if (IsDiscovering)
            {
                return;
            }

            if (!_isCustomTypeGenerationSupported)
            {
                Logger.Error?.Write("[EFD]: Morph is not supported by Studio. Nothing to do.");

                return;
            }

            try
            {
                // Set inside the try so the finally clears it on every exit, including the early
                // returns and exceptions.
                IsDiscovering = true;

                if (!await _accessProviderService.IsLoggedInAsync())
                {
                    Logger.Error?.Write("[EFD]: User is not logged in.");

                    await _windowService.ShowErrorAsync(Properties.UiPath_UIAutomationNext.NotLoggedInError);

                    return;
                }

                var fields = await DiscoverFieldsAsync();

                // DiscoverFieldsAsync returns null after showing its own error, so only a log
                // entry is written here.
                if (fields.IsNullOrEmpty())
                {
                    Logger.Error?.Write("[EFD]: No fields discovered.");

                    return;
                }

                Logger.Debug?.Write($"[EFD]: Discovered {fields.Length} fields.");

                // Existing property names are kept to compare against, so an unchanged result does
                // not reassign FieldMappings and regenerate the type.
                var oldProperties = FieldMappings.Value?.Values ?? Array.Empty<string>();
                var newProperties = GetFieldMappings(fields);

                if (newProperties.IsNullOrEmpty())
                {
                    Logger.Error?.Write("[EFD]: Fields mappings is null or empty.");

                    await _windowService.ShowAsync(new MessageSettings
                    {
                        Caption = Properties.UiPath_UIAutomationNext.MessageBoxTitleError,
                        Icon = MessageBoxImage.Error,
                        Buttons = MessageBoxButton.OK,
                        Message = Properties.UiPath_UIAutomationNext.DiscoverFieldsFailed,
                    });

                    return;
                }

                Logger.Debug?.Write($"[EFD]: Generated {newProperties.Count} properties.");

                // The comparison ignores order because GetPropertiesAsString sorts: {"B","A"} and
                // {"A","B"} both become "A;B". Only property names are compared, so field keys
                // that change but yield the same property set leave FieldMappings as it is.
                if (GetPropertiesAsString(newProperties.Values) == GetPropertiesAsString(oldProperties))
                {
                    Logger.Debug?.Write("[EFD]: New properties matching current properties. Nothing to do.");

                    return;
                }

                Logger.Debug?.Write("[EFD]: Field mappings updated.");

                // This assignment triggers UpdateTypeAsync through the registered rule.
                FieldMappings.Value = newProperties;
            }
            finally
            {
                IsDiscovering = false;
            }
        }

        private async Task<string[]> DiscoverFieldsAsync()
        {
            try
            {
                // The busy scope lasts for the whole method and is released by await using on
                // every exit path, including the catch blocks.
                await using var scopeDisposable = await _projectBusyService.BeginAsync(
                    BusyScope.Workflow,
                    Properties.UiPath_UIAutomationNext.DiscoveringFormFields);

                if (!ActiveFlatTargetViewModel.TargetPreviewViewModel.TryGetTargetApplication(out var target))
                {
                    Logger.Error?.Write("[EFD]: Application was not found. Unable to get target app.");

                    await _windowService.ShowAsync(new MessageSettings
                    {
                        Caption = Properties.UiPath_UIAutomationNext.MessageBoxTitleError,
                        Buttons = MessageBoxButton.OK,
                        Message = Properties.UiPath_UIAutomationNext.ApplicationNotFound,
                        Icon = MessageBoxImage.Error
                    });

                    return null;
                }

                // Only browser types listed in Constants.SemanticRuntimeBrowserTypes are accepted;
                // any other target ends here with an error box.
                if (!Constants.SemanticRuntimeBrowserTypes.Contains(target.BrowserType))
                {
                    Logger.Error?.Write("[EFD]: Unsupported browser. Nothing to do.");

                    await _windowService.ShowAsync(new MessageSettings
                    {
                        Caption = Properties.UiPath_UIAutomationNext.MessageBoxTitleError,
                        Buttons = MessageBoxButton.OK,
                        Message = Properties.Strings.GetSemanticBrowserNotSupportedError(
                            Properties.UiPath_UIAutomationNext.ActivityNameSemanticExtractFormData),
                        Icon = MessageBoxImage.Error
                    });

                    return null;
                }

                // Discovery cannot be cancelled, since CancellationToken.None is passed.
                return await _discoverFieldsService.DiscoverAsync(target, CancellationToken.None);
            }
            catch (UiAutomationException uaEx)
            {
                Logger.Exception(uaEx);

                await _windowService.ShowAsync(new MessageSettings
                {
                    Caption = Properties.UiPath_UIAutomationNext.MessageBoxTitleError,
                    Buttons = MessageBoxButton.OK,
                    Message = uaEx.Message,
                    Icon = MessageBoxImage.Error
                });
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);

                await _windowService.ShowAsync(new MessageSettings
                {
                    Caption = Properties.UiPath_UIAutomationNext.MessageBoxTitleError,
                    Buttons = MessageBoxButton.OK,
                    Message = Properties.UiPath_UIAutomationNext.DiscoverFieldsSomethingWrong,
                    Icon = MessageBoxImage.Error
                });
            }

            return null;
        }

        private async Task UpdateTypeAsync()
        {
            // Null or empty mappings morph the output back to object.
            if (FieldMappings.Value?.Any() != true)
            {
                Logger.Debug?.Write("[EFD] No fields detected. Morph to object.");

                await MorphAsync();

                return;
            }

            Logger.Debug?.Write($"[EFD] Morph activity. Fields: {string.Join(", ", FieldMappings.Value.Keys)}. " +
                $"Properties: {string.Join(", ", FieldMappings.Value.Values)}.");

            // Only the values, the generated property names, define the type; the keys are the
            // original field names.
            await MorphAsync(FieldMappings.Value.Values);
        }

        private async Task MorphAsync()
        {
            if (!_isCustomTypeGenerationSupported)
            {
                Logger.Error?.Write("[EFD]: Morph is not supported by Studio. Nothing to do.");
                return;
            }

            await Services.GetService<IDesignerStaticTypesService>().UseTypeAsync(typeof(object));
        }

        private async Task MorphAsync(IEnumerable<string> properties)
        {
            if (!_isCustomTypeGenerationSupported)
            {
                Logger.Error?.Write("[EFD]: Morph is not supported by Studio. Nothing to do.");
                return;
            }

            // Materialized because the list is enumerated several times and is captured by the
            // bundle factory.
            var propertiesList = properties.ToList();

            var hash = GetTypeHash(propertiesList);

            Logger.Debug?.Write($"[EFD]: Morphing to type. Hash = {hash}. " +
                $"Properties = {string.Join(", ", propertiesList)}");

            await Services.GetService<IDesignerCustomTypesService>().UseCustomTypeAsync(
                TypeName,
                GetBundleOptions(propertiesList, hash));
        }


        /// <summary>
        /// Builds a type identifier from the sorted property names, then probes existing custom
        /// types: a type under the candidate whose properties are all strings with the same names
        /// is reused, and a type with other properties moves the candidate to "_1", "_2" and so on
        /// until one is unused or matches. Returns null for null or empty input.
        /// </summary>
        public string GetTypeHash(IEnumerable<string> properties)
        {
            var propertiesList = properties?.ToList();
            if (propertiesList is null || propertiesList.Count == 0)
            {
                Logger.Error?.Write("[EFD]: Unable to generate hash. Properties are null or empty.");
                return null;
            }

            var propertiesAsString = GetPropertiesAsString(propertiesList);
            Logger.Debug?.Write($"[EFD]: Generated properties string = {propertiesAsString}. " +
                $"Properties = {string.Join(", ", propertiesList)}.");

            var nonRandomizedHash = propertiesAsString.GetNonRandomizedHashCode();

            // The sign becomes a leading digit so the identifier holds no minus sign: -42 gives
            // "142" and 42 gives "042".
            var sign = nonRandomizedHash >= 0 ? "0" : "1";
            var hash = sign + Math.Abs(nonRandomizedHash);

            var iterator = 0;
            var candidate = hash;

            // The loop ends when no type exists under the candidate, leaving it free for a new
            // type, or when the break finds a matching type to reuse.
            while (Services.GetService<IDesignerCustomTypesService>().TryGetExistingCustomType(
                TypeName,
                GetBundleOptions(propertiesList, candidate),
                out var customType))
            {
                var customTypeProps = customType.GetProperties();

                if (customTypeProps.All(p => p.PropertyType == typeof(string)) &&
                    GetPropertiesAsString(customTypeProps.Select(p => p.Name).ToList()) == propertiesAsString)
                {
                    break;
                }

                iterator++;
                // Suffixes come from the base hash, not the last candidate: "042", then "042_1",
                // then "042_2".
                candidate = $"{hash}_{iterator}";
            }

            Logger.Debug?.Write($"[EFD]: Generated hash = {candidate}. " +
                $"Properties = {string.Join(", ", propertiesList)}.");

            return candidate;
        }


        /// <summary>
        /// Returns null when there are no mappings; otherwise the field names are ordered shortest
        /// first, joined with commas and cut to MaxMessageLength before formatting.
        /// </summary>
        private string GetFieldsMessage()
        {
            if (FieldMappings.Value?.Any() != true)
            {
                return null;
            }

            return string.Format(
                Properties.UiPath_UIAutomationNext.FieldsDiscoveredMessage,
                string.Join(", ", FieldMappings.Value.Keys.OrderBy(e => e.Length)).Truncate(MaxMessageLength));
        }

        private static BundleOptions GetBundleOptions(IEnumerable<string> properties, string hash)
        {
            // CreateBundle is a deferred factory; the properties are turned into a bundle only
            // when the custom type service invokes it.
            return new BundleOptions
            {
                BundleName = GetBundleIdentifier(hash),
                CreateBundle = () => CreateEntitiesBundleAsync(properties),
                Hash = hash,
            };
        }

        /// <summary>
        /// Generates a mapping between the passed field names and the generated unique property names.
        /// </summary>
        /// <param name="fields">Fields discovered on the target.</param>
        /// <returns>The mapping.</returns>
        private static IDictionary<string, string> GetFieldMappings(IEnumerable<string> fields)
        {
            var fieldsList = fields?.ToList();

            var map = new Dictionary<string, string>();
            if (fieldsList is null || !fieldsList.Any())
            {
                // No fields passed.
                return map;
            }

            // iterators holds the next suffix number for each base name, and typeSet holds every
            // property name handed out so far.
            var iterators = new Dictionary<string, int>();
            var typeSet = new HashSet<string>();

            foreach (var field in fieldsList)
            {
                var property = field.ToPropertyName(50);

                // For example, a field whose property name comes out as "FormData" becomes
                // "_FormData".
                if (property == TypeName)
                {
                    // Property matches type name.
                    property = "_" + property;
                }

                if (!iterators.TryGetValue(property, out var iterator))
                {
                    // No collision.
                    iterators[property] = 1;
                    map.Add(field, property);
                    typeSet.Add(property);

                    continue;
                }

                // A field name seen before already has its property.
                if (map.ContainsKey(field))
                {
                    continue;
                }

                // Collision was detected, add suffix to generated property.
                string candidate;
                // If two fields both convert to "X", the first gets "X" and the second "X_1", with
                // the counter for "X" moving to 2, so a third becomes "X_2". The loop skips names
                // already issued, and each new name gets its own counter, so a later field
                // converting to "X_1" becomes "X_1_1".
                do
                {
                    candidate = $"{property}_{iterator}";
                    iterator++;
                }
                while (typeSet.Contains(candidate));

                iterators[property] = iterator;
                iterators[candidate] = 1;
                typeSet.Add(candidate);

                map.Add(field, candidate);
            }

            return map;
        }

        private static string GetPropertiesAsString(IEnumerable<string> properties)
        {
            // Returns null for null or empty input, otherwise the names sorted and joined with
            // semicolons, so {"b","a"} gives "a;b".
            return !properties.IsNullOrEmpty() ? string.Join(";", properties.OrderBy(e => e)) : null;
        }

        private static string GetBundleIdentifier(string hash)
        {
            return BundleNamePrefix + hash;
        }

        /// <summary>
        /// Wraps a single entity named TypeName with one string-typed property per name, already
        /// completed because no asynchronous work is done.
        /// </summary>
        private static Task<EntitiesBundle> CreateEntitiesBundleAsync(IEnumerable<string> fields)
        {
            return Task.FromResult(new EntitiesBundle(new[]
            {
                new EntityType
                {
                    Name = TypeName,
                    Properties = fields.Select(prop => new EntityProperty
                    {
                        Name = prop,
                        Type = typeof(string)
                    }).ToList()
                }
            }));
        }
    }
}
