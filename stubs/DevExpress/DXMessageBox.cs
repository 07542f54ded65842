// Stand-in for DevExpress, which is not served here: DXMessageBox shows the text in WPF's MessageBox.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBox.Show(messageBoxText);
        }
    }
}
