// Stand-in for the maker's MessageBusClient package (not published): the members WidgetService calls,
// over an in-process broker shared by every client in the process.
using System;
using System.Collections.Generic;
using System.Linq;
using MessageBusClient.Enums;
using MessageBusClient.Models;
using Newtonsoft.Json;

namespace MessageBusClient.Enums
{
    public enum ExchangeType { Direct, Fanout, Topic }
}

namespace MessageBusClient.Models
{
    public class ExchangeDeclareConfig
    {
        public ExchangeDeclareConfig(string name, ExchangeType type, bool durable, bool autoDelete)
        {
            Name = name;
            Type = type;
            Durable = durable;
            AutoDelete = autoDelete;
        }

        public string Name { get; }
        public ExchangeType Type { get; }
        public bool Durable { get; }
        public bool AutoDelete { get; }
    }

    public interface IMessage<out T>
    {
        T Body { get; }
    }

    public class SubscribeParams
    {
        public ExchangeDeclareConfig Exchange { get; set; }
        public string Queue { get; set; }
        public bool AutoDelete { get; set; }
    }

    public class PublishParams
    {
        public ExchangeDeclareConfig Exchange { get; set; }
        public string RouteKey { get; set; }
    }
}

namespace MessageBusClient
{
    public interface IPubSub
    {
        void Subscribe<T>(Action<SubscribeParams> setup, Action<IMessage<T>> handler);
        void Publish<T>(Action<PublishParams> setup, T body);
    }

    /// <summary>
    /// Client of the in-process broker: a message published on an exchange with a route key reaches, as a JSON copy,
    /// each subscriber of that exchange whose queue is that key.
    /// </summary>
    public class PubSubClient : IPubSub
    {
        private static readonly List<(string Exchange, string Queue, Action<string> Deliver)> Subscribers = new();

        public void Subscribe<T>(Action<SubscribeParams> setup, Action<IMessage<T>> handler)
        {
            var options = new SubscribeParams();
            setup(options);
            lock (Subscribers)
                Subscribers.Add((options.Exchange.Name, options.Queue,
                    json => handler(new Message<T>(JsonConvert.DeserializeObject<T>(json)))));
        }

        public void Publish<T>(Action<PublishParams> setup, T body)
        {
            var options = new PublishParams();
            setup(options);
            var json = JsonConvert.SerializeObject(body);
            List<Action<string>> receivers;
            lock (Subscribers)
                receivers = Subscribers.Where(s => s.Exchange == options.Exchange.Name && s.Queue == options.RouteKey)
                    .Select(s => s.Deliver).ToList();
            receivers.ForEach(deliver => deliver(json));
        }

        private class Message<T> : IMessage<T>
        {
            public Message(T body) => Body = body;
            public T Body { get; }
        }
    }
}
