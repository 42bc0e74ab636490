/*
 * Items control that places each generated container by binding its Canvas.Left and Canvas.Top to
 * the item's X and Y properties, so items such as ChartState appear at their coordinates when the
 * panel is a Canvas.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Data;
namespace Meter_Config.ViewModel
{
    public class CanvasItemsControl : ItemsControl
    {
        protected override void
PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // These bindings name no source, so they resolve against the container's data context,
            // which holds the item.
            Binding xBinding = new Binding { Path = new PropertyPath("X") };
            Binding yBinding = new Binding { Path = new PropertyPath("Y") };
            FrameworkElement fe = (FrameworkElement)element;
            fe.SetBinding(Canvas.LeftProperty, xBinding);
            fe.SetBinding(Canvas.TopProperty, yBinding);
            base.PrepareContainerForItemOverride(element, item);
        }
    }
}
