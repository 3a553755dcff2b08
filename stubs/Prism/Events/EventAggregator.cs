// Stand-in for Prism.Core's Prism.Events: the event aggregator and its publish/subscribe events.
// Subscribers are held strongly and called on the publisher's thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                    _events.Add(typeof(TEventType), existing = new TEventType());
                return (TEventType)existing;
            }
        }
    }

    public sealed class SubscriptionToken : IDisposable
    {
        private readonly Action<SubscriptionToken> _unsubscribe;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribe)
        {
            _unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            _unsubscribe(this);
        }
    }

    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            return token;
        }

        /// <summary>
        /// A snapshot, so subscribers may subscribe or unsubscribe while being called.
        /// </summary>
        protected IEnumerable<Delegate> GetSubscribers()
        {
            lock (_subscriptions)
                return _subscriptions.Select(s => s.Value).ToList();
        }

        /// <summary>
        /// Prism's EventBase also has Contains(token); this stub lacks it.
        /// </summary>
        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Key == token);
        }
    }

    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Prism's PubSubEvent also has Subscribe overloads that take a thread option, a keep-alive
        /// flag and a filter; this stub has only the plain subscription.
        /// </summary>
        public SubscriptionToken Subscribe(Action action)
        {
            return InternalSubscribe(action);
        }

        public virtual void Publish()
        {
            foreach (Action subscriber in GetSubscribers())
                subscriber();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(action);
        }

        public virtual void Publish(TPayload payload)
        {
            foreach (Action<TPayload> subscriber in GetSubscribers())
                subscriber(payload);
        }
    }
}
