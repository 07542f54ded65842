// Stand-in for DevExpress, which is not served here: ThemedWindow is a plain WPF Window.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]

namespace DevExpress.Xpf.Core
{
    public class ThemedWindow : Window
    {
    }
}
