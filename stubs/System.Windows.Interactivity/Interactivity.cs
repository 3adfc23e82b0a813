// Stand-in for the Blend SDK's System.Windows.Interactivity (not to be had here): the trigger-action
// base TachiFox's CommandAction derives from (TargetedTriggerAction<T> with IsEnabled, Target and
// Invoke), and what puts such an action into XAML: Interaction.Triggers holding an EventTrigger
// (EventName, default Loaded) whose actions are invoked when the element raises that event.
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Interaction.GetTriggers creates and attaches a TriggerCollection the first time it is read.
    /// Attaching then passes down from each trigger to its actions. An EventTrigger finds its named
    /// event by reflection when attached and, on each raise, invokes every enabled action with the
    /// event's arguments. Triggers and actions added after a collection is attached are attached to
    /// the same element at once.
    /// </summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    public abstract class TriggerAction : Animatable, IAttachedObject
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled", typeof(bool), typeof(TriggerAction), new PropertyMetadata(true));

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            // In this stub, attaching again just replaces the element, whereas the Blend SDK
            // throws when an action that is already attached is attached to another element.
            AssociatedObject = dependencyObject;
        }

        public void Detach()
        {
            AssociatedObject = null;
        }

        /// <summary>
        /// A disabled action is not invoked.
        /// </summary>
        internal void CallInvoke(object parameter)
        {
            if (IsEnabled)
            {
                Invoke(parameter);
            }
        }

        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class TargetedTriggerAction<T> : TriggerAction where T : class
    {
        /// <summary>
        /// The element the action works on: the one it is attached to.
        /// </summary>
        protected T Target
        {
            // Target is always the attached element in this stub, whereas the Blend SDK's
            // TargetedTriggerAction also has TargetObject and TargetName, which can point Target
            // at another element.
            get { return AssociatedObject as T; }
        }
    }

    /// <summary>
    /// A collection of attached objects; what is added after Attach is attached as well.
    /// </summary>
    public class AttachedCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        public AttachedCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            foreach (T item in this)
            {
                item.Attach(dependencyObject);
            }
        }

        public void Detach()
        {
            foreach (T item in this)
            {
                item.Detach();
            }
            AssociatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.Detach();
                }
            }
            if (e.NewItems != null && AssociatedObject != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.Attach(AssociatedObject);
                }
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public class TriggerActionCollection : AttachedCollection<TriggerAction>
    {
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions
        {
            get { return (TriggerActionCollection)GetValue(ActionsProperty); }
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            Actions.Attach(dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            Actions.Detach();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public class TriggerCollection : AttachedCollection<TriggerBase>
    {
    }

    /// <summary>
    /// Invokes its actions when the element raises the event named EventName; the event's
    /// arguments are the parameter.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        private EventInfo _event;
        private Delegate _handler;

        public EventTrigger()
        {
            EventName = "Loaded";
        }

        public string EventName { get; set; }

        protected override void OnAttached()
        {
            _event = AssociatedObject.GetType().GetEvent(EventName);
            if (_event == null)
            {
                throw new ArgumentException(string.Format("Das Ereignis '{0}' gibt es bei {1} nicht.",
                    EventName, AssociatedObject.GetType().Name));
            }

            MethodInfo onEvent = typeof(EventTrigger).GetMethod("OnEvent", BindingFlags.Instance | BindingFlags.NonPublic);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, onEvent);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            if (_event != null)
            {
                _event.RemoveEventHandler(AssociatedObject, _handler);
                _event = null;
            }
        }

        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(e);
        }
    }

    public static class Interaction
    {
        // Registered under another name than the accessor, so XAML adds to the collection
        // that GetTriggers creates and attaches.
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            TriggerCollection triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
                triggers.Attach(obj);
            }
            return triggers;
        }
    }
}
