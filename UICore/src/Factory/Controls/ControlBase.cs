/*
 * Abstract view-model base for generated controls. It holds the dynamic property that stores the
 * control's value, plus the validation rule, visibility and disabled/read-only flags the view
 * binds to. Value operations are forwarded to that property. Subclasses supply ControlType and can
 * override the UpdateAllowed, PropertyInitialized, AllowIoScan and CustomControlScan hooks.
 * FindControl searches a control tree, descending into group boxes, for the control whose property
 * has a given id.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;
using WPF.Base;

namespace UI.Core.Factory.Controls
{
    public abstract class ControlBase : ViewModel
    {
        private DynamicPropertyBase _property;
        private string _validationRule;
        private Visibility _visibility;
        private bool _disabled;
        private bool _readOnly;

        protected ControlBase()
        {
        }

        public abstract ControlType ControlType { get; }

        public virtual void UpdateAllowed()
        {
        }

        /// <summary>
        /// PropertyInitialized is handed to SetProperty as its callback, so subclasses can react
        /// when a property is assigned.
        /// </summary>
        public DynamicPropertyBase Property
        {
            get => _property;
            set => SetProperty(ref _property, value, PropertyInitialized);
        }

        public string ValidationRule
        {
            get => _validationRule;
            set => SetProperty(ref _validationRule, value);
        }

        public Visibility Visibility
        {
            get => _visibility;
            // The check reads the field after SetProperty rather than whether it changed, so
            // UpdateAllowed runs on every set to Visible, even if the control was already visible.
            set
            {
                SetProperty(ref _visibility, value);
                if (_visibility == Visibility.Visible)
                {
                    UpdateAllowed();
                }
            }
        }

        public bool Disabled
        {
            get => _disabled;
            set => SetProperty(ref _disabled, value);
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set => SetProperty(ref _readOnly, value);
        }

        /// <summary>
        /// This method and the three after it dereference Property with no null check, so a
        /// property must be assigned before any of them is called.
        /// </summary>
        public void CommitValue(object value)
        {
            Property.CommitValue(value);
        }

        public void UpdateValue(object value)
        {
            Property.UpdateValue(value);
        }

        public object GetModelValue()
        {
            return Property.GetValue();
        }

        public void ResetToDefault()
        {
            Property.ResetToDefault();
        }

        public virtual void PropertyInitialized()
        {
        }

        public virtual bool AllowIoScan => false;

        /// <summary>
        /// The default returns an already-completed task and does no work; CustomIoControl
        /// overrides it.
        /// </summary>
        public virtual Task CustomControlScan(CancellationToken cancellationToken)
        {
            return Task.FromResult<object>(null);
        }
    }

    public static class ControlBaseExtensions
    {
        /// <summary>
        /// Searches depth-first: a group box's children are searched before its own property is
        /// compared, and the first match wins. Controls without a property are skipped. Returns
        /// null when nothing matches.
        /// </summary>
        public static ControlBase FindControl(this ObservableCollection<ControlBase> controls, int propertyIdToFind)
        {
            foreach (var control in controls)
            {
                if (control is GroupBoxControl gbControl)
                {
                    var foundControl = FindControl(gbControl.Controls, propertyIdToFind);
                    if (foundControl != null)
                    {
                        return foundControl;
                    }
                }

                if (control.Property != null && control.Property.Id == propertyIdToFind)
                {
                    return control;
                }
            }

            return null;
        }
    }
}
