/*
 * A bindable user record whose setters store the new value and then raise a change notification
 * through Caliburn.Micro's PropertyChangedBase, so bound views refresh.
 */
using Caliburn.Micro;

namespace SymeBex.DomainModel
{
    public class User : PropertyChangedBase
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set
            {
                // The notification is raised on every assignment, even when the new value equals
                // the old one.
                _id = value;
                NotifyOfPropertyChange(() => Id);
            }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                NotifyOfPropertyChange(()=>UserName);
            }
        }

        private string _fullName;
        public string FullName
        {
            get { return _fullName; }
            set
            {
                _fullName = value;
                NotifyOfPropertyChange(()=>FullName);
            }
        }
    }
}
