// Stand-in for GalaSoft.MvvmLight ObservableObject and ViewModelBase (MvvmLight, not served here), handed on to CommunityToolkit.Mvvm.
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Messaging;

namespace GalaSoft.MvvmLight
{
    [XmlType("MvvmLightObservableObject")]
    public class ObservableObject : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        protected bool Set<T>(Expression<Func<T>> propertyExpression, ref T field, T newValue)
        {
            return SetProperty(ref field, newValue, ((MemberExpression)propertyExpression.Body).Member.Name);
        }

        protected bool Set<T>(string propertyName, ref T field, T newValue)
        {
            return SetProperty(ref field, newValue, propertyName);
        }

        protected bool Set<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref field, newValue, propertyName);
        }
    }

    public abstract class ViewModelBase : ObservableObject
    {
        protected IMessenger MessengerInstance => Messenger.Default;

        protected bool Set<T>(ref T field, T newValue, bool broadcast, [CallerMemberName] string propertyName = null)
        {
            return Set(ref field, newValue, propertyName);
        }
    }
}
