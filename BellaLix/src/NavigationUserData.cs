/*
 * Keeps the index of the current navigation suggestion in saved user data. Get builds an instance
 * and loads it; Serialize and Deserialize copy the index to and from the plain
 * NavigationUserDataData record.
 */
using Interfaces;
using UserDataSystem;

namespace BellaLix
{
    /// <summary>
    /// Saved index of the current navigation suggestion, stored under the key "Navigation".
    /// </summary>
    public class NavigationUserData : UserData
    {
        public NavigationUserData()
        {
            // The key is set in the constructor, so it is already in place when Get calls Load.
            key = "Navigation";
        }

        public int currentSuggestionIndex { get; set; }

        public static NavigationUserData Get()
        {
            var instance = new NavigationUserData();
            instance.Load();
            return instance;
        }

        public override SerializedData Serialize()
        {
            return new NavigationUserDataData { currentSuggestionIndex = currentSuggestionIndex };
        }

        public override void Deserialize(SerializedData rawData)
        {
            currentSuggestionIndex = rawData.Cast<NavigationUserDataData>().currentSuggestionIndex;
        }
    }

    /// <summary>
    /// Plain fields of NavigationUserData.
    /// </summary>
    public class NavigationUserDataData : UserDataData
    {
        public int currentSuggestionIndex;
    }
}
