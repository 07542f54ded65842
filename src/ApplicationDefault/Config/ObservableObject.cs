/*
 * Base class for change notification: derived setters call OnPropertyChaged, which raises
 * PropertyChanged with the given name, or with the calling member's name when none is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ApplicationDefault.Config
{
    public class ObservableObject: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public void OnPropertyChaged([CallerMemberName]string? propertyname = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
