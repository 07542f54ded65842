/*
 * Holds the updater window's download state: progress as a number, progress as text, and a status
 * message. Each setter stores the value and then raises PropertyChanged with that property's name,
 * so bindings see every assignment, including one that repeats the current value.
 */
using ApplicationDefault.Config;

namespace ApplicationUpdate
{
    public class Model : ObservableObject
    {
        private double _downloadProgress;

        public double DownloadProgress
        {
            get { return _downloadProgress; }
            set
            { 
                _downloadProgress = value;
                OnPropertyChaged(nameof(DownloadProgress));
            }
        }

        private string _downloadSuccess;

        public string DownloadSuccess
        {
            get { return _downloadSuccess; }
            set
            {
                _downloadSuccess = value;
                OnPropertyChaged(nameof(DownloadSuccess));
            }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChaged(nameof(Message));
            }
        }


    }

    /// <summary>
    /// Plain holder of three strings, with no change notification.
    /// </summary>
    public class FileInfoes
    {
        public string url { get; set; }
        public string path { get; set; }
        public string name { get; set; }
    }

}
