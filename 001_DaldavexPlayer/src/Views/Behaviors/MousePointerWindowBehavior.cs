/*
 * Hides the mouse pointer except while the attached window is being activated or one of its
 * context menus is open. Activation and menu opening set the pointer to an arrow, while window
 * closing and menu closing hide it again. Mouse.OverrideCursor applies to the whole application,
 * so these settings also affect the pointer over every other window. The handlers are added on
 * attach and removed on detach.
 */
using Microsoft.Xaml.Behaviors;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Daldavex.Player.Views.Behaviors
{
    public class MousePointerWindowBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Activated += OnWindowActivated;
            AssociatedObject.Closing += Closing;
            AssociatedObject.ContextMenuOpening += ContextMenuOpening;
            AssociatedObject.ContextMenuClosing += ContextMenuClosing;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Activated -= OnWindowActivated;
            AssociatedObject.Closing -= Closing;
            AssociatedObject.ContextMenuOpening -= ContextMenuOpening;
            AssociatedObject.ContextMenuClosing -= ContextMenuClosing;
        }

        private void OnWindowActivated(object sender, System.EventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Because the override is application-wide, hiding it here also hides the pointer for the
        /// windows left open after this one closes.
        /// </summary>
        private void Closing(object sender, CancelEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.None;
        }

        private void ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void ContextMenuClosing(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.None;
        }
    }
}
