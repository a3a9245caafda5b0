using System;

namespace UI.Core.Communication.Events.Notification
{
    public enum MessageType
    {
        Info,
        Success,
        Failure
    }

    /// <summary>
    /// A message for the user, of one of three kinds.
    /// </summary>
    public class MessageNotificationEventArgs : EventArgs
    {
        private MessageNotificationEventArgs(MessageType type, string message)
        {
            Type = type;
            Message = message;
        }

        public MessageType Type { get; }

        public string Message { get; }

        public static MessageNotificationEventArgs Info(string message)
        {
            return new MessageNotificationEventArgs(MessageType.Info, message);
        }

        public static MessageNotificationEventArgs Success(string message)
        {
            return new MessageNotificationEventArgs(MessageType.Success, message);
        }

        public static MessageNotificationEventArgs Failure(string message)
        {
            return new MessageNotificationEventArgs(MessageType.Failure, message);
        }
    }
}
