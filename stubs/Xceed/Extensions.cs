// Stand-in for Xceed.Wpf.AvalonDock.Controls extensions (Xceed toolkit, not served here): finds the logical children of a type.
using System.Collections.Generic;
using System.Windows;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public static class Extensions
    {
        public static IEnumerable<T> FindLogicalChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(depObj))
            {
                if (child is DependencyObject depChild)
                {
                    if (depChild is T found)
                    {
                        yield return found;
                    }
                    foreach (var childOfChild in FindLogicalChildren<T>(depChild))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
