// Stand-in for GalaSoft.MvvmLight.Messaging (MvvmLight, not served here): hands each sent message to the actions registered for its type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);

        void Send<TMessage>(TMessage message);
    }

    public class Messenger : IMessenger
    {
        private readonly Dictionary<Type, List<Delegate>> _actions = new Dictionary<Type, List<Delegate>>();

        public static IMessenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_actions)
            {
                if (!_actions.TryGetValue(typeof(TMessage), out var actions))
                {
                    actions = new List<Delegate>();
                    _actions[typeof(TMessage)] = actions;
                }
                actions.Add(action);
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Delegate> actions;
            lock (_actions)
            {
                if (!_actions.TryGetValue(typeof(TMessage), out var registered))
                {
                    return;
                }
                actions = registered.ToList();
            }
            foreach (Action<TMessage> action in actions)
            {
                action(message);
            }
        }
    }
}
