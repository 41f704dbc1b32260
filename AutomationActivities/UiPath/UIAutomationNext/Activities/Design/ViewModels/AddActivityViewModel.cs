/*
 * Builds, for the first non-null model item, the list of activities a user can add: custom entries
 * registered with insertBefore, then reflected activity types and template factories, then the
 * remaining custom entries. Each reflected entry's command creates the activity, directly or
 * through its factory, and appends it to the nearest Sequence inside one editing scope. Reflection
 * results are cached per assembly in a static dictionary shared by every instance.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Activities.Statements;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Input;
using UiPath.Shared.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Attributes;
using UiPath.Core.Activities.Design.Converters;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class AddActivityViewModel : BaseViewModel
    {
        private ModelItem? _modelItem;
        /// <summary>
        /// Entries from Register, kept so OnModelItemChanged can place them at the front
        /// (InsertBefore) or back when it first fills ActivityInfos.
        /// </summary>
        private readonly List<(AddActivityInfo Info, bool InsertBefore)> _customActivityInfos = new List<(AddActivityInfo Info, bool InsertBefore)>();
        /// <summary>
        /// Keyed by assembly full name; filled once per assembly by GetActivityTypes and reused by
        /// all view models.
        /// </summary>
        private static readonly Dictionary<string, IReadOnlyCollection<ActivityInfo>> s_assemblyActivityCache = new Dictionary<string, IReadOnlyCollection<ActivityInfo>>();

        public AddActivityViewModel()
        {
            ActivityInfos = new ObservableCollection<AddActivityInfo>();
            MoreCommand = new Command(OnMore);
        }

        public ObservableCollection<AddActivityInfo> ActivityInfos { get; }

        public ICommand MoreCommand { get; }

        public ModelItem? ModelItem
        {
            get => _modelItem;
            set
            {
                if (SetIfChanged(value, ref _modelItem))
                    OnModelItemChanged();
            }
        }
        
        public string? SequenceDisplayName { get; set; }

        /// <summary>
        /// When true, GetActivityInfos drops entries whose priority is int.MaxValue, the value
        /// types without PriorityAttribute get.
        /// </summary>
        public bool DisplayOnlyWithPriority { get; set; }

        public void Register(AddActivityInfo info, bool insertBefore)
        {
            _customActivityInfos.Add((info, insertBefore));

            // While the list is empty the entry is only stored for OnModelItemChanged; otherwise
            // it is placed at once, at index 0 or at the end.
            if (ActivityInfos.Count == 0)
                return;
            if (insertBefore)
                ActivityInfos.Insert(0, info);
            else
                ActivityInfos.Add(info);
        }

        private void AddActivity(AddActivityInfo? info)
        {
            // The Sequence lookup runs inside the scope because it can rewrite an activity
            // delegate's handler; every early return or throw disposes the scope without Complete.
            using (var scope = _modelItem!.BeginEdit())
            {
                var sequence = GetSequence(_modelItem);
                if (sequence is null)
                    throw new NotSupportedException("Control must be used inside a Sequence");

                if (info is null)
                    return;

                Activity? activity;
                if (info.FactoryType is not null)
                {
                    // The factory is created on first use and kept on the info, so later adds
                    // reuse one instance.
                    if (info.FactoryInstance is null)
                        info.FactoryInstance = Activator.CreateInstance(info.FactoryType);
                    // Calls the factory's public Create(target, dataObject) by reflection with
                    // both arguments null; a missing method or a non-Activity result gives null
                    // and nothing is added.
                    activity = info.FactoryType.GetMethod("Create")?.Invoke(info.FactoryInstance, new object?[] { null, null }) as Activity;
                }
                else
                {
                    activity = Activator.CreateInstance(info.Type) as Activity;
                }

                if (activity is null)
                    return;

                sequence.Properties["Activities"]?.Collection?.Add(activity);

                scope.Complete();
            }
        }

        private void OnMore()
        {
            // SendKeys notation for Ctrl+Shift+T, sent to the active window; SendWait waits until
            // it is processed.
            SendKeys.SendWait("^+{t}");
        }

        private void OnModelItemChanged()
        {
            if (_modelItem == null)
                return;

            // load once.
            if (ActivityInfos.Count != 0)
                return;
            
            // The list is built only while empty, so a later model item keeps the first list even
            // if its ItemType differs.
            ActivityInfos.AddRange(_customActivityInfos.Where(t => t.InsertBefore).Select(t => t.Info));
            
            foreach (var tag in GetActivityInfos(_modelItem.ItemType))
                ActivityInfos.Add(tag);

            ActivityInfos.AddRange(_customActivityInfos.Where(t => !t.InsertBefore).Select(t => t.Info));
        }

        private IEnumerable<AddActivityInfo> GetActivityInfos(Type baseType)
        {
            // Maps a resource key of the form <TypeName>Icon to a DrawingImage; types with no such
            // resource are skipped below.
            var converter = new ResourceToImageConverter();

            foreach (var activityInfo in GetActivityTypes(baseType))
            {
                var type = activityInfo.ActivityType;
                if (type == baseType)
                    continue;
                
                if (DisplayOnlyWithPriority && activityInfo.Priority == int.MaxValue)
                    continue;

                // Attributes are read from the activity type, also for factory entries, so a type
                // lacking a localized name or description is left out.
                var displayName = type.GetCustomAttribute<LocalizedDisplayNameAttribute>();
                if (displayName is null)
                    continue;

                var description = type.GetCustomAttribute<LocalizedDescriptionAttribute>();
                if (description is null)
                    continue;

                var iconName = $"{type.Name}Icon";
                var icon = converter.Convert(iconName, typeof(System.Windows.Media.DrawingImage), null!, null!) as System.Windows.Media.DrawingImage;
                if (icon is null)
                    continue;

                // FactoryType stays null for plain types; FactoryInstance is left unset so
                // AddActivity creates it on first use.
                yield return new AddActivityInfo
                {
                    Name = displayName.DisplayName,
                    Description = description.Description,
                    Icon = icon,
                    Type = type,
                    FactoryType = (activityInfo as ActivityFactoryInfo)?.FactoryType,
                    AddCommand = new Command<AddActivityInfo>(AddActivity)
                };
            }
        }
        
        /// <summary>
        /// On the first call for an assembly, collects its exported concrete Activity subclasses
        /// not marked Browsable(false), adds the template factories, sorts by ascending priority
        /// and caches the array. OrderBy is stable, so priorities 5, unattributed, 1 come out as 1,
        /// 5, unattributed, and ties keep discovery order.
        /// </summary>
        private static IEnumerable<ActivityInfo> GetActivityTypes(Type baseType)
        {
            var assembly = baseType.Assembly;
            if (!s_assemblyActivityCache.TryGetValue(assembly.FullName, out var activities))
            {
                var activityType = typeof(Activity);
                
                var activityInfos = assembly
                    .GetExportedTypes()
                    .Where(t => t is
                    {
                        IsClass: true,
                        IsAbstract: false,
                    }
                        && activityType.IsAssignableFrom(t)
                        && (t.GetCustomAttribute<BrowsableAttribute>()?.Browsable ?? true))
                    .Select(t => new ActivityInfo(t))
                    .ToList();

                var factoryAssembly = typeof(AddActivityViewModel).Assembly;
                // Factories come from this view model's assembly whatever baseType is, so every
                // cached list holds the same factory entries; nulls are filtered before ToArray.
                activityInfos.AddRange(factoryAssembly
                    .GetExportedTypes()
                    .Select(ActivityFactoryInfo.GetFactoryInfo)
                    .Where(i => i != null)
                    .ToArray()!);
                    
                activities = activityInfos.OrderBy(t => t.Priority).ToArray();
                    s_assemblyActivityCache[assembly.FullName] = activities;
            }

            return activities;
        }

        private ModelItem? GetSequence(ModelItem? modelItem)
        {
            if (modelItem is null)
                return null;

            // Only the exact Sequence type matches, here and in the parent walk; subclasses are
            // passed over.
            if (modelItem.ItemType == typeof(Sequence))
                return modelItem;

            // A delegate-holding item is checked before the parent walk, and this call can replace
            // its handler with a new Sequence.
            var sequenceAsActivityDelegate = GetSequenceAsActivityDelegate(modelItem!);

            if (sequenceAsActivityDelegate is not null)
                return sequenceAsActivityDelegate;

            var parent = modelItem;
            while (parent != null && parent.ItemType != typeof(Sequence))
                parent = parent.Parent;

            return parent;
        }

        private ModelItem? GetSequenceAsActivityDelegate(ModelItem modelItem)
        {
            // Uses the first property whose value is an ActivityDelegate; without one, null is
            // returned and GetSequence walks the parents.
            var activityDelegate = modelItem?.Properties.FirstOrDefault(p => typeof(ActivityDelegate).IsAssignableFrom(p.Value?.ItemType));
            if (!(activityDelegate?.Value?.GetCurrentValue() is ActivityDelegate ad))
                return null;

            if (ad.Handler is Sequence)
            {
                // A handler derived from Sequence returns null, so GetSequence falls back to the
                // parent walk.
                if (ad.Handler?.GetType() != typeof(Sequence))
                    return null;

                return activityDelegate.Value!.Properties["Handler"]?.Value;
            }

            // The old handler is read before the replacement so it can become the first child of
            // the new Sequence; a null handler leaves it empty.
            var oldHandler = activityDelegate.Value!.Properties["Handler"]?.Value?.GetCurrentValue();
            var newSequence = new Sequence();
            if (!string.IsNullOrWhiteSpace(SequenceDisplayName))
            {
                newSequence.DisplayName = SequenceDisplayName;
            }
            var newSequenceItem = activityDelegate.Value.Properties["Handler"]?.SetValue(newSequence);
            if (oldHandler != null && newSequenceItem != null)
            {
                newSequenceItem.Properties["Activities"]?.Collection?.Add(oldHandler);
            }

            return newSequenceItem;
        }
        
        private class ActivityInfo
        {
            public ActivityInfo(Type activityType)
            {
                ActivityType = activityType;
                // Types without PriorityAttribute get int.MaxValue, so they sort last and are
                // hidden by DisplayOnlyWithPriority.
                Priority = activityType.GetCustomAttribute<PriorityAttribute>()?.Priority ?? int.MaxValue;
            }

            public Type ActivityType { get; }

            public int Priority { get; }
        }

        private class ActivityFactoryInfo : ActivityInfo
        {
            public ActivityFactoryInfo(Type factoryType, Type activityType) : base(activityType)
            {
                FactoryType = factoryType;
            }
            
            public Type FactoryType { get; }

            /// <summary>
            /// Concrete classes implementing IActivityTemplateFactory&lt;T&gt; yield an entry whose
            /// ActivityType is T, taken from the first such interface; others return null.
            /// </summary>
            public static ActivityFactoryInfo? GetFactoryInfo(Type type)
            {
                if (!type.IsClass || type.IsAbstract)
                    return null;

                var factoryType = typeof(System.Activities.Presentation.IActivityTemplateFactory<>);
                var instanceType = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == factoryType);
                if (instanceType is null)
                    return null;

                var activityType = instanceType.GenericTypeArguments.First();
                return new ActivityFactoryInfo(type, activityType);
            }
        }
    }
}
