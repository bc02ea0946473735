/*
 * Publishes the attached element's current size through two dependency properties, so a binding
 * can carry the element's laid-out width and height back to a source. Both values are 0.0 until
 * the first SizeChanged event, and after that they follow each event.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace Daldavex.Player.Views.Behaviors
{
    public class SizeObserverBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// BindsTwoWayByDefault lets a XAML binding without an explicit mode push the observed
        /// values back to its source.
        /// </summary>
        public static readonly DependencyProperty ObservedWidthProperty =
            DependencyProperty.Register(nameof(ObservedWidth), typeof(double), typeof(SizeObserverBehavior),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ObservedHeightProperty =
            DependencyProperty.Register(nameof(ObservedHeight), typeof(double), typeof(SizeObserverBehavior),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double ObservedWidth
        {
            get => (double)GetValue(ObservedWidthProperty);
            set => SetValue(ObservedWidthProperty, value);
        }

        public double ObservedHeight
        {
            get => (double)GetValue(ObservedHeightProperty);
            set => SetValue(ObservedHeightProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Values update only from SizeChanged, so a source bound after the last resize keeps
            // 0.0 until the next size change.
            AssociatedObject.SizeChanged += OnSizeChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SizeChanged -= OnSizeChanged;
        }

        /// <summary>
        /// Both dimensions are written on every event, even when only one of them changed.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ObservedWidth = e.NewSize.Width;
            ObservedHeight = e.NewSize.Height;
        }
    }
}
