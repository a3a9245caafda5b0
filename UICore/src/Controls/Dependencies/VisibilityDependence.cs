/*
 * Links the visibility and enabled state of controls, IO track items and menu items to other
 * property values by registering Messenger subscriptions. The three public methods follow the same
 * steps for their target type. First, a condition expression in VisibilityDependOn is split into
 * its property ids, and one Visibility subscription is made per id, each passing the whole
 * expression as the converter parameter. OnControl also subscribes every option of a
 * StateSwitchControl to that option's own id and values. Then, only when VisibilityDependOnId is
 * positive, up to four subscriptions on that one id drive Visibility or Disabled, one for each
 * non-empty value list.
 */
using System.Collections.Generic;
using System.Windows;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory.Controls;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Controls.Dependencies
{
    public class VisibilityDependence : IVisibilityDependence
    {
        /// <summary>
        /// One instance of each converter is created per type and reused for every subscription
        /// that any instance makes.
        /// </summary>
        private static readonly ValueControlVisibilityConverter _valueControlVisibilityConverter = new ValueControlVisibilityConverter();
        private static readonly ControlVisibilityConverter _controlVisibilityConverter = new ControlVisibilityConverter();
        private static readonly ControlInvisibilityConverter _controlInvisibilityConverter = new ControlInvisibilityConverter();
        private static readonly EnableControlConverter _enableControlConverter = new EnableControlConverter();
        private static readonly DisableControlConverter _disableControlConverter = new DisableControlConverter();

        public void OnControl(IVisibilityConfiguration configuration, ControlBase control)
        {
            // The expression is handled first and does not need VisibilityDependOnId, so it still
            // applies when the early return below is taken.
            if (!string.IsNullOrEmpty(configuration.VisibilityDependOn))
            {
                foreach (var id in GetDependentIds(configuration.VisibilityDependOn))
                {
                    Messenger.Instance.Subscribe(
                            control,
                            x => x.Visibility,
                            id,
                            _valueControlVisibilityConverter,
                            configuration.VisibilityDependOn);
                }
            }

            // Each option's OptionVisibility is bound to its own VisibilityFromId and
            // VisibilityFromValues, apart from the control-level settings. These subscriptions are
            // made even when the control has no VisibilityDependOnId.
            var stateSwitchControl = control as StateSwitchControl;
            if (stateSwitchControl != null)
            {
                foreach (var property in stateSwitchControl.Collection)
                {
                    Messenger.Instance.Subscribe(
                            property,
                            x => x.OptionVisibility,
                            property.VisibilityFromId,
                            _controlVisibilityConverter,
                            property.VisibilityFromValues);
                }
            }

            // A zero or negative id means there is no single-id dependency, so none of the four
            // value lists below is used, even if set.
            if (configuration.VisibilityDependOnId <= 0)
            {
                return;
            }

            // The four lists are independent. Visibility and invisibility values both target
            // Visibility, enable and disable values both target Disabled, and each non-empty list
            // adds its own subscription on the same id.
            if (!string.IsNullOrEmpty(configuration.VisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                       x => x.Visibility,
                       configuration.VisibilityDependOnId,
                       _controlVisibilityConverter,
                       configuration.VisibilityDependOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.InvisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                        x => x.Visibility,
                        configuration.VisibilityDependOnId,
                        _controlInvisibilityConverter,
                        configuration.InvisibilityDependOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.EnableOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                        x => x.Disabled,
                        configuration.VisibilityDependOnId,
                        _enableControlConverter,
                        configuration.EnableOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.DisableOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                        x => x.Disabled,
                        configuration.VisibilityDependOnId,
                        _disableControlConverter,
                        configuration.DisableOnValues);
            }
        }
        public void OnIoElement(IVisibilityConfiguration configuration, IoTrackItem control)
        {
            if (!string.IsNullOrEmpty(configuration.VisibilityDependOn))
            {
                foreach (var id in GetDependentIds(configuration.VisibilityDependOn))
                {
                    Messenger.Instance.Subscribe(
                            control,
                            x => x.Visibility,
                            id,
                            _valueControlVisibilityConverter,
                            configuration.VisibilityDependOn);
                }
            }

            // Same steps as OnControl without the StateSwitchControl part; an IO item with no
            // positive id gets only the expression subscriptions.
            if (configuration.VisibilityDependOnId <= 0)
            {
                return;
            }

            if (!string.IsNullOrEmpty(configuration.VisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                       x => x.Visibility,
                       configuration.VisibilityDependOnId,
                       _controlVisibilityConverter,
                       configuration.VisibilityDependOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.InvisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                        x => x.Visibility,
                        configuration.VisibilityDependOnId,
                        _controlInvisibilityConverter,
                        configuration.InvisibilityDependOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.EnableOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                        x => x.Disabled,
                        configuration.VisibilityDependOnId,
                        _enableControlConverter,
                        configuration.EnableOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.DisableOnValues))
            {
                Messenger.Instance.Subscribe(
                        control,
                        x => x.Disabled,
                        configuration.VisibilityDependOnId,
                        _disableControlConverter,
                        configuration.DisableOnValues);
            }
        }

        /// <summary>
        /// Extracts the ids from an expression. Spaces are removed, the text is split on AND and
        /// OR, and the part before the first colon of each piece is kept when it parses as an
        /// integer. Example: "12:1 AND 15:0,3" becomes "12:1AND15:0,3", then the pieces "12:1" and
        /// "15:0,3", giving ids 12 and 15.
        /// </summary>
        private List<int> GetDependentIds(string parameter)
        {
            // StringSplitOptions.None keeps empty pieces, for example from an expression starting
            // with AND; they fail TryParse and are dropped.
            var idValuePairs = parameter.Replace(" ", "").Split(new[] { "AND", "OR" }, System.StringSplitOptions.None);
            var dependentIds = new List<int>();
            foreach (var idValuePair in idValuePairs)
            {
                // Pieces that do not start with a plain integer, such as "(12:1", are skipped. The
                // split is case-sensitive, so lowercase "and" and "or" are not separators.
                if (int.TryParse(idValuePair.Split(':')[0], out var id))
                {
                    // Duplicates are kept, so "12:1 OR 12:2" returns 12 twice and the callers
                    // subscribe twice on id 12.
                    dependentIds.Add(id);
                }
            }
            return dependentIds;
        }

        /// <summary>
        /// Same steps as OnIoElement, applied to a menu item's Visibility and Disabled properties.
        /// </summary>
        public void OnMenuItem(IVisibilityConfiguration configuration, MenuItem menuItem)
        {
            if (!string.IsNullOrEmpty(configuration.VisibilityDependOn))
            {
                foreach(var id in GetDependentIds(configuration.VisibilityDependOn))
                {
                    Messenger.Instance.Subscribe(
                            menuItem,
                            x => x.Visibility,
                            id,
                            _valueControlVisibilityConverter,
                            configuration.VisibilityDependOn);
                }
            }

            if (configuration.VisibilityDependOnId <= 0)
            {
                return;
            }

            if (!string.IsNullOrEmpty(configuration.VisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(
                        menuItem,
                       x => x.Visibility,
                       configuration.VisibilityDependOnId,
                       _controlVisibilityConverter,
                       configuration.VisibilityDependOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.InvisibilityDependOnValues))
            {
                Messenger.Instance.Subscribe(
                        menuItem,
                        x => x.Visibility,
                        configuration.VisibilityDependOnId,
                        _controlInvisibilityConverter,
                        configuration.InvisibilityDependOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.EnableOnValues))
            {
                Messenger.Instance.Subscribe(
                        menuItem,
                        x => x.Disabled,
                        configuration.VisibilityDependOnId,
                        _enableControlConverter,
                        configuration.EnableOnValues);
            }
            if (!string.IsNullOrEmpty(configuration.DisableOnValues))
            {
                Messenger.Instance.Subscribe(
                        menuItem,
                        x => x.Disabled,
                        configuration.VisibilityDependOnId,
                        _disableControlConverter,
                        configuration.DisableOnValues);
            }
        }
    }
}
