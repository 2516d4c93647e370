// Stand-in for System.Windows.Interactivity.Behavior<T> of the Blend SDK (System.Windows.Interactivity.dll, which no
// NuGet package serves): compile-only, for 012's SelectItemOnMouseUP. Attach/Detach call the overrides as the original does.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
