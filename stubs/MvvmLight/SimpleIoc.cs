// Stand-in for GalaSoft.MvvmLight.Ioc (MvvmLight, not served here): builds each registered class once, injecting its constructor's parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace GalaSoft.MvvmLight.Ioc
{
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class PreferredConstructorAttribute : Attribute
    {
    }

    public class SimpleIoc : ServiceLocatorImplBase
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public static SimpleIoc Default { get; } = new SimpleIoc();

        public void Register<TClass>() where TClass : class
        {
            lock (_factories)
            {
                _factories[typeof(TClass)] = () => Build(typeof(TClass));
            }
        }

        public void Register<TInterface>(Func<TInterface> factory) where TInterface : class
        {
            lock (_factories)
            {
                _factories[typeof(TInterface)] = factory;
            }
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            lock (_factories)
            {
                if (!_instances.TryGetValue(serviceType, out var instance))
                {
                    instance = _factories[serviceType]();
                    _instances[serviceType] = instance;
                }
                return instance;
            }
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { DoGetInstance(serviceType, null) };
        }

        private object Build(Type type)
        {
            var constructors = type.GetConstructors();
            var constructor = constructors.Length == 1
                ? constructors[0]
                : constructors.Single(c => c.IsDefined(typeof(PreferredConstructorAttribute), false));
            return constructor.Invoke(constructor.GetParameters().Select(p => DoGetInstance(p.ParameterType, null)).ToArray());
        }
    }
}
