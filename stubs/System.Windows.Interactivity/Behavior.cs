// Stand-in for System.Windows.Interactivity.Behavior<T> of the Blend SDK (System.Windows.Interactivity.dll, which no
// NuGet package serves): compile-only, for 012's SelectItemOnMouseUp (no XAML attaches it), so only the members it uses.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
