// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served here): Behavior<T> and the attached Interaction.Behaviors collection.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A Freezable, so that bindings on its properties reach the DataContext of the element it is attached to.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        protected DependencyObject AssociatedObjectBase { get; private set; }

        /// <summary>
        /// This stub makes no checks here; the library's Attach throws InvalidOperationException
        /// when the behavior is already attached to another element or the element is not of the
        /// behavior's associated type.
        /// </summary>
        internal void Attach(DependencyObject element)
        {
            AssociatedObjectBase = element;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            AssociatedObjectBase = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject => (T)AssociatedObjectBase;
    }

    public class BehaviorCollection : FreezableCollection<Behavior>
    {
    }

    public static class Interaction
    {
        private static readonly DependencyProperty ShadowBehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            if (element.GetValue(ShadowBehaviorsProperty) is BehaviorCollection behaviors)
                return behaviors;

            behaviors = new BehaviorCollection();
            element.SetValue(ShadowBehaviorsProperty, behaviors);
            ((INotifyCollectionChanged)behaviors).CollectionChanged += (_, e) =>
            {
                foreach (Behavior behavior in e.OldItems ?? Array.Empty<Behavior>())
                    behavior.Detach();
                foreach (Behavior behavior in e.NewItems ?? Array.Empty<Behavior>())
                    behavior.Attach(element);
            };
            return behaviors;
        }
    }
}
