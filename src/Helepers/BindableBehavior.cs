using System;
using Xamarin.Forms;

namespace Cytanix.Helepers
{
    /// <summary>
    /// Keeps its own BindingContext equal to the attached element's, so bindings declared on the
    /// behavior resolve against the same context as the element.
    /// </summary>
    public class BindableBehavior<T> : Behavior<T> where T : BindableObject
    {
        /// <summary>
        /// Gets the associated object.
        /// </summary>
        /// <value>The associated object.</value>
        public T AssociatedObject { get; private set; }

        /// <summary>
        /// Raises the attached to event.
        /// </summary>
        /// <param name="visualElement">Visual element.</param>
        protected override void OnAttachedTo(T visualElement)
        {
            base.OnAttachedTo(visualElement);

            AssociatedObject = visualElement;
            // Copies only a context that is already set; later ones arrive through
            // BindingContextChanged.
            if (visualElement.BindingContext != null)
            {
                BindingContext = visualElement.BindingContext;
            }

            visualElement.BindingContextChanged += OnBindingContextChanged;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        /// <summary>
        /// Raises the detaching from event.
        /// </summary>
        /// <param name="view">View.</param>
        protected override void OnDetachingFrom(T view)
        {
            // Unhooks the handler so the element stops calling into this behavior.
            // AssociatedObject keeps its reference.
            view.BindingContextChanged -= OnBindingContextChanged;
        }

        /// <summary>
        /// Raises the binding context changed event.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Follows the element's context each time it changes.
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
