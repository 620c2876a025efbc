using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TileCreatorProxy.Presentation.Views
{
    class ProxyLink : INotifyPropertyChanged
    {
        private string id;
        private string path;
        private string args;
        private bool admin;
        private bool singleInstance;

        /// <summary>
        /// Defaults to empty strings and false flags. This gives a blank row for new entries and is
        /// the parameterless constructor Json.NET uses when reading.
        /// </summary>
        public ProxyLink()
            : this("", "", "", false, false)
        {

        }

        public ProxyLink(string id, string path, string args, bool admin, bool singleInstance)
        {
            this.id = id;
            this.path = path;
            this.args = args;
            this.admin = admin;
            this.singleInstance = singleInstance;
        }

        public string Id
        {
            get { return this.id; }
            // The event is raised on every assignment, even when the value is unchanged.
            set
            {
                this.id = value;
                NotifyPropertyChanged("Id");
            }
        }

        public string Path
        {
            get { return this.path; }
            set
            {
                this.path = value;
                NotifyPropertyChanged("Path");
            }
        }

        public string Args
        {
            get { return this.args; }
            set
            {
                this.args = value;
                NotifyPropertyChanged("Args");
            }
        }
        public bool Admin
        {
            get { return this.admin; }
            set
            {
                this.admin = value;
                NotifyPropertyChanged("Admin");
            }
        }
        public bool SingleInstance
        {
            get { return this.singleInstance; }
            set
            {
                this.singleInstance = value;
                NotifyPropertyChanged("SingleInstance");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
