using System.Collections.Generic;
using System.Windows;
using WPF.Base;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents I/O track item property collection.
    /// </summary>
    public class IoTrackItem : Model
    {
        /// <summary>
        /// Every property below stores its value through SetProperty of the base Model. Assigning a
        /// new value notifies bindings; changes made inside an assigned control object do not pass
        /// through this class.
        /// </summary>
        private LabelControl _name;
        private int _ioId;
        private LabelControl _units;
        private int _smsEventId;
        private bool _statusAvaliable;
        /// <summary>
        /// Typed as object, so any kind of status value can be stored; StatusAvaliable is kept
        /// separately from it.
        /// </summary>
        private object _statusValue;
        private StateSwitchControl _priority;
        private StateSwitchControl _canType;
        private ComboBoxControl _operand;
        private DoubleUpDownControl _highLevel;
        private DoubleUpDownControl _lowLevel;
        private BitMaskControl _dataMask;
        private StateSwitchControl _eventOnly;
        private TextBoxControl _canid;
        private DoubleUpDownControl _averagingConstant;
        private ComboBoxControl _phone;
        private TextBoxControl _text;
        private StateSwitchControl _canSrc;
        private DoubleUpDownControl _timeInterval;
        /// <summary>
        /// Holds a WPF Visibility value, so the view can bind to it directly.
        /// </summary>
        private Visibility _visibility;
        private bool _disabled;
        /// <summary>
        /// This is a plain List. Only assigning a new list notifies bindings; adding to or removing
        /// from the current list raises no change notice.
        /// </summary>
        private List<StateSwitchControl> _customOptions;

        /// <summary>
        /// Gets or sets name property.
        /// </summary>
        public LabelControl Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// Gets or sets I/O id property.
        /// </summary>
        public int IoId
        {
            get => _ioId;
            set => SetProperty(ref _ioId, value);
        }

        /// <summary>
        /// Gets or sets units property.
        /// </summary>
        public LabelControl Units
        {
            get => _units;
            set => SetProperty(ref _units, value);
        }

        /// <summary>
        /// Gets or sets sms/event id property.
        /// </summary>
        public int SmsEventId
        {
            get => _smsEventId;
            set => SetProperty(ref _smsEventId, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether status is avaliable.
        /// </summary>
        public bool StatusAvaliable
        {
            get => _statusAvaliable;
            set => SetProperty(ref _statusAvaliable, value);
        }

        /// <summary>
        /// Gets or sets status value property.
        /// </summary>
        public object StatusValue
        {
            get => _statusValue;
            set => SetProperty(ref _statusValue, value);
        }

        /// <summary>
        /// Gets or sets priority property.
        /// </summary>
        public StateSwitchControl Priority
        {
            get => _priority;
            set => SetProperty(ref _priority, value);
        }

        /// <summary>
        /// Gets or sets CAN type property.
        /// </summary>
        public StateSwitchControl CanType
        {
            get => _canType;
            set => SetProperty(ref _canType, value);
        }

        /// <summary>
        /// Gets or sets operand property.
        /// </summary>
        public ComboBoxControl Operand
        {
            get => _operand;
            set => SetProperty(ref _operand, value);
        }

        /// <summary>
        /// Gets or sets high level property.
        /// </summary>
        public DoubleUpDownControl HighLevel
        {
            get => _highLevel;
            set => SetProperty(ref _highLevel, value);
        }

        /// <summary>
        /// Gets or sets low level property.
        /// </summary>
        public DoubleUpDownControl LowLevel
        {
            get => _lowLevel;
            set => SetProperty(ref _lowLevel, value);
        }

        /// <summary>
        /// Gets or sets a data mask property.
        /// </summary>
        public BitMaskControl DataMask
        {
            get => _dataMask;
            set => SetProperty(ref _dataMask, value);
        }

        /// <summary>
        /// Gets or sets an event only property.
        /// </summary>
        public StateSwitchControl EventOnly
        {
            get => _eventOnly;
            set => SetProperty(ref _eventOnly, value);
        }

        /// <summary>
        /// Gets or sets CAN id property.
        /// </summary>
        public TextBoxControl CanId
        {
            get => _canid;
            set => SetProperty(ref _canid, value);
        }

        /// <summary>
        /// Gets or sets averaging constant property.
        /// </summary>
        public DoubleUpDownControl AveragingConstant
        {
            get => _averagingConstant;
            set => SetProperty(ref _averagingConstant, value);
        }

        /// <summary>
        /// Gets or sets phone number property.
        /// </summary>
        public ComboBoxControl Phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }

        /// <summary>
        /// Gets or sets a text property.
        /// </summary>
        public TextBoxControl Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Gets or sets CAN source property.
        /// </summary>
        public StateSwitchControl CanSrc
        {
            get => _canSrc;
            set => SetProperty(ref _canSrc, value);
        }

        /// <summary>
        /// Gets or sets time interval property.
        /// </summary>
        public DoubleUpDownControl TimeInterval
        {
            get => _timeInterval;
            set => SetProperty(ref _timeInterval, value);
        }

        /// <summary>
        /// Gets or sets visibility property.
        /// </summary>
        public Visibility Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether is track item disabled.
        /// </summary>
        public bool Disabled
        {
            get => _disabled;
            set => SetProperty(ref _disabled, value);
        }

        /// <summary>
        /// Gets or sets custom event property options (e.g. level dependancy, value change)
        /// </summary>
        public List<StateSwitchControl> CustomOptions
        {
            // To show changed options in the view, assign a new list rather than editing the
            // current one.
            get => _customOptions;
            set => SetProperty(ref _customOptions, value);
        }
    }
}
