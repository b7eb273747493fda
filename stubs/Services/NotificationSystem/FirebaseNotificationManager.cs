// Stands in for Firebase Cloud Messaging (push notifications): no native permission dialog.
using RSG;

namespace NotificationSystem
{
    /// <summary>
    /// Push notifications with no native dialog: permission is never granted; on/off is kept.
    /// </summary>
    public class FirebaseNotificationManager : Singleton<FirebaseNotificationManager>
    {
        public bool notificationsEnabled { get; protected set; }

        public IPromise<bool> RequestPermission()
        {
            return Promise<bool>.Resolved(false);
        }

        public void EnableNotifications()
        {
            notificationsEnabled = true;
        }

        public void DisableNotifications()
        {
            notificationsEnabled = false;
        }
    }
}
