// Stand-in for MahApps.Metro, which no package registry here serves: only what the program calls.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Stand-in for the Metro-styled window: a plain WPF window.
    /// </summary>
    public class MetroWindow : Window
    {
    }
}
