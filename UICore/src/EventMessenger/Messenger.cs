using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using UI.Core.Converters;

namespace UI.Core.EventMessenger
{
    /// <summary>
    /// Links values by parameter id: each id has one source, a registered object or a vault
    /// property, whose value reaches every subscriber of that id. A list registered under the id
    /// of its first item is a source of its own: collections go to subscribers whose property
    /// holds a collection, other values to the rest. Send hands a message to the handlers of its
    /// type.
    /// </summary>
    public class Messenger
    {
        private class Source
        {
            public INotifyPropertyChanged Notifier;
            public PropertyChangedEventHandler Handler;
            public Func<object> Read;
        }

        private class Subscription
        {
            public Action<object> Set;
            public bool TakesCollection;
            public IParameterConverter Converter;
            public object Parameter;
        }

        private readonly Dictionary<(int, bool), Source> _sources = new Dictionary<(int, bool), Source>();
        private readonly Dictionary<int, List<Subscription>> _subscriptions = new Dictionary<int, List<Subscription>>();
        private readonly Dictionary<Type, List<Delegate>> _handlers = new Dictionary<Type, List<Delegate>>();

        public static Messenger Instance { get; } = new Messenger();

        /// <summary>
        /// Makes the property the source of the id, replacing an earlier source. On every
        /// PropertyChanged of the source its value, passed through the converter, goes to the
        /// subscribers; the current value goes to them at once.
        /// </summary>
        public void Register<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> sourceProperty, int parameterId, IParameterConverter converter = null)
            where TSource : INotifyPropertyChanged
        {
            var key = (parameterId, IsCollection(typeof(TProperty)));
            if (_sources.TryGetValue(key, out var previous))
            {
                previous.Notifier.PropertyChanged -= previous.Handler;
            }

            var read = sourceProperty.Compile();
            var entry = new Source
            {
                Notifier = source,
                Read = () => converter == null ? read(source) : converter.Convert(read(source), null)
            };
            entry.Handler = (sender, args) => Publish(key, entry);
            source.PropertyChanged += entry.Handler;
            _sources[key] = entry;

            Publish(key, entry);
        }

        /// <summary>
        /// Sets the target's property to each value published under the id, through the converter
        /// with its parameter when one is given; the current value is applied at once when the id
        /// has a source.
        /// </summary>
        public void Subscribe<TTarget, TProperty>(TTarget target, Expression<Func<TTarget, TProperty>> targetProperty, int parameterId, IParameterConverter converter = null, object converterParameter = null)
        {
            var property = (PropertyInfo)((MemberExpression)targetProperty.Body).Member;
            var subscription = new Subscription
            {
                Set = value => property.SetValue(target, value),
                TakesCollection = IsCollection(property.PropertyType),
                Converter = converter,
                Parameter = converterParameter
            };

            if (!_subscriptions.TryGetValue(parameterId, out var subscriptions))
            {
                subscriptions = new List<Subscription>();
                _subscriptions[parameterId] = subscriptions;
            }
            subscriptions.Add(subscription);

            if (_sources.TryGetValue((parameterId, subscription.TakesCollection), out var source))
            {
                Deliver(subscription, source.Read());
            }
        }

        /// <summary>
        /// Hands the message to every handler added for its type.
        /// </summary>
        public void Send<TMessage>(TMessage message)
        {
            if (!_handlers.TryGetValue(typeof(TMessage), out var handlers))
            {
                return;
            }

            foreach (var handler in handlers.ToArray())
            {
                ((Action<TMessage>)handler)(message);
            }
        }

        public void Subscribe<TMessage>(Action<TMessage> handler)
        {
            if (!_handlers.TryGetValue(typeof(TMessage), out var handlers))
            {
                handlers = new List<Delegate>();
                _handlers[typeof(TMessage)] = handlers;
            }
            handlers.Add(handler);
        }

        private void Publish((int ParameterId, bool IsCollection) key, Source source)
        {
            if (!_subscriptions.TryGetValue(key.ParameterId, out var subscriptions))
            {
                return;
            }

            var value = source.Read();
            foreach (var subscription in subscriptions.ToArray())
            {
                if (subscription.TakesCollection == key.IsCollection)
                {
                    Deliver(subscription, value);
                }
            }
        }

        private static bool IsCollection(Type type)
        {
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        private static void Deliver(Subscription subscription, object value)
        {
            subscription.Set(subscription.Converter == null ? value : subscription.Converter.Convert(value, subscription.Parameter));
        }
    }
}
