using UnityEngine;

namespace UserDataSystem
{
    public delegate void UserDataChanged();

    /// <summary>
    /// Tells listeners when any user data is saved; deletes all of it.
    /// </summary>
    public class UserDataManager : Singleton<UserDataManager>
    {
        public event UserDataChanged OnChanged;

        public void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        internal void TriggerOnChanged()
        {
            if (OnChanged != null)
            {
                OnChanged();
            }
        }
    }
}
