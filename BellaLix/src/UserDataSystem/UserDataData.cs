using Interfaces;

namespace UserDataSystem
{
    /// <summary>
    /// Base of the data that a user data record saves.
    /// </summary>
    public class UserDataData : SerializedData
    {
    }
}
