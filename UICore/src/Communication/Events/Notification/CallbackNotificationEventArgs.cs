using System;

namespace UI.Core.Communication.Events.Notification
{
    /// <summary>
    /// A yes/no question for the user: the listener shows Title and Message and runs OnYes with
    /// Details, or OnNo, by the answer.
    /// </summary>
    public class CallbackNotificationEventArgs : EventArgs
    {
        private CallbackNotificationEventArgs(string title, string message, object details, Action<object> onYes, Action onNo)
        {
            Title = title;
            Message = message;
            Details = details;
            OnYes = onYes;
            OnNo = onNo;
        }

        public string Title { get; }

        public string Message { get; }

        public object Details { get; }

        public Action<object> OnYes { get; }

        public Action OnNo { get; }

        public static CallbackNotificationEventArgs YesNo(string title, string message, object details, Action<object> onYes, Action onNo)
        {
            return new CallbackNotificationEventArgs(title, message, details, onYes, onNo);
        }
    }
}
