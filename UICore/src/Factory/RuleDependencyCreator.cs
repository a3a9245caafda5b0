/*
 * Builds callbacks to register as dependencies on a source property; each one receives the
 * source's new value. Three of them adjust a target Int32 property's limits (maximum, minimum, or
 * a shared sum). The fourth checks a rule property's value and a list of matching values, then
 * shows a notice or a yes/no prompt whose answer runs configured actions. Any input that does not
 * parse as an int, or any target that is not an Int32DynamicProperty, turns a callback into a
 * no-op.
 */
using System;
using System.Linq;
using UI.Core.Communication.Events.Notification;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory
{
    public class RuleDependencyCreator : IRuleDependencyCreator
    {
        private readonly RuleMessageCreator _ruleMessageCreator;

        public RuleDependencyCreator(RuleMessageCreator ruleMessageCreator)
        {
            _ruleMessageCreator = ruleMessageCreator;
        }

        /// <summary>
        /// The source value becomes the target's MaxValue. The target's current Value is not
        /// clamped again, since rules run only in the setter.
        /// </summary>
        public Action<object> CreateFromLessThan(DynamicPropertyBase thanProperty) =>
            lessThanValue =>
            {
                if (!int.TryParse(lessThanValue.ToString(), out int lessThanPropertyValue))
                {
                    return;
                }

                if (!(thanProperty is Int32DynamicProperty int32Property))
                {
                    return;
                }

                int32Property.MaxValue = lessThanPropertyValue;
            };

        /// <summary>
        /// The source value becomes the target's MinValue, with the same no-reclamp behaviour.
        /// </summary>
        public Action<object> CreateFromMoreThan(DynamicPropertyBase thanProperty) =>
            moreThanValue =>
            {
                if (!int.TryParse(moreThanValue.ToString(), out int moreThanPropertyValue))
                {
                    return;
                }

                if (!(thanProperty is Int32DynamicProperty int32Property))
                {
                    return;
                }

                int32Property.MinValue = moreThanPropertyValue;
            };

        /// <summary>
        /// ruleSum is parsed on every call. The target's maximum is set so that target plus source
        /// never exceeds the sum.
        /// </summary>
        public Action<object> CreateFromSum(string ruleSum, Configuration.Generator.Shared.XmlModels.RuleDependence dependence, DynamicPropertyBase ruleProperty) =>
            numericPropertyValue =>
            {
                if (!int.TryParse(numericPropertyValue.ToString(), out int numericValue) ||
                    !int.TryParse(ruleSum, out int ruleSumValue))
                {
                    return;
                }

                if (!(ruleProperty is Int32DynamicProperty int32Property))
                {
                    return;
                }

                // With sum 100, target 30 and source 80, the total 110 reaches the sum, so the
                // maximum is pinned at 30. With source 50, the total is 80 and the maximum becomes
                // 100 - 50 = 50.
                if (int32Property.Value + numericValue >= ruleSumValue)
                {
                    int32Property.MaxValue = int32Property.Value;
                    return;
                }

                int32Property.MaxValue = ruleSumValue - numericValue;
            };

        public Action<object> CreateFromValue(string ruleValue, Configuration.Generator.Shared.XmlModels.RuleDependence dependence, DynamicPropertyBase ruleProperty) =>
            numericPropertyValue =>
            {
                // The rule property's value is compared as text after Converter.ConvertBack, so
                // ruleValue must match that text exactly.
                if (ruleProperty.GetValue().ToString() != ruleValue)
                {
                    return;
                }

                var dependenceValues = dependence.Value.Split(',');
                if (dependenceValues == null)
                {
                    return;
                }

                // The incoming value matches if it falls inside a numeric interval entry or equals
                // a trimmed entry; the value itself is not trimmed. For example, with the list
                // "1-10, 'a'", an input of 5 matches the interval.
                if (!ExistsIntervals(dependenceValues, numericPropertyValue.ToString()) && !dependenceValues.ToList().Exists(v => v.Trim() == numericPropertyValue.ToString()))
                {
                    return;
                }

                var (message, title) = _ruleMessageCreator.Create(dependence.Message, ruleProperty.Id.ToString());

                // With no YesActions there is no prompt, only an info notice showing the message,
                // a newline, then the title.
                if (dependence.YesActions == null)
                {
                    EventMessenger.Messenger.Instance.Send(MessageNotificationEventArgs.Info(message + "\n" + title));
                    return;
                }

                // Accepting runs YesActions and declining runs NoActions, skipping null entries.
                // Reset and SetValue act on the rule property; the Cross actions act on the
                // property with the given ParameterId through PropertyVault. Other action types
                // are ignored.
                EventMessenger.Messenger.Instance.Send(CallbackNotificationEventArgs.YesNo(title, message, null,
                    s =>
                {
                    foreach (var item in dependence.YesActions.Where(y => y != null))
                    {
                        switch (item.Type)
                        {
                            case Configuration.Generator.Shared.XmlModels.ActionType.Reset:
                                ruleProperty.ResetToDefault();
                                break;
                            case Configuration.Generator.Shared.XmlModels.ActionType.SetValue:
                                ruleProperty.UpdateValue(item.Value);
                                break;
                            case Configuration.Generator.Shared.XmlModels.ActionType.CrossSetValue:
                                PropertyVault.Default.UpdateProperty(item.ParameterId, item.Value);
                                break;
                            case Configuration.Generator.Shared.XmlModels.ActionType.CrossReset:
                                PropertyVault.Default.ResetProperty(item.ParameterId);
                                break;
                        }
                    }
                }, () => {
                    foreach (var item in dependence.NoActions.Where(n => n != null))
                    {
                        switch (item.Type)
                        {
                            case Configuration.Generator.Shared.XmlModels.ActionType.Reset:
                                ruleProperty.ResetToDefault();
                                break;
                            case Configuration.Generator.Shared.XmlModels.ActionType.SetValue:
                                ruleProperty.UpdateValue(item.Value);
                                break;
                            case Configuration.Generator.Shared.XmlModels.ActionType.CrossSetValue:
                                PropertyVault.Default.UpdateProperty(item.ParameterId, item.Value);
                                break;
                            case Configuration.Generator.Shared.XmlModels.ActionType.CrossReset:
                                PropertyVault.Default.ResetProperty(item.ParameterId);
                                break;
                        }
                    }
                }));
            };

        //Val1','Val2','Val3',1-10,21-44,105-124,'vala','valb','valc'
        private bool ExistsIntervals(string[] values, string value)
        {
            // Only entries containing '-' are checked, and bounds are inclusive. int.TryParse
            // accepts surrounding spaces, so " 21-44" works. An entry whose bounds fail to parse
            // makes the whole result false, even if a later interval would match; "-5" fails
            // because its lower part is empty. For example, with "1-10,21-44" and input 30, the
            // first interval misses and the second matches.
            if (!int.TryParse(value, out int parsedValue))
            {
                return false;
            }

            foreach (string interval in values.Where(v => v.Contains("-")))
            {
                if (!int.TryParse(interval.Split('-')[0], out int lowerBound))
                {
                    return false;
                }

                if (!int.TryParse(interval.Split('-')[1], out int upperBound))
                {
                    return false;
                }

                if (parsedValue >= lowerBound && parsedValue <= upperBound)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
