/*
 * Keeps the player's stars and soundstones in an InventoryUserData record keyed "Inventory". The
 * record is loaded when the manager wakes. Every change is saved at once, so the properties can be
 * used only after Awake.
 */
using Interfaces;
using UserDataSystem;

namespace BellaLix
{
    /// <summary>
    /// The player's stars and soundstones, saved in the "Inventory" record.
    /// </summary>
    public class InventoryManager : Singleton<InventoryManager>
    {
        protected InventoryUserData _userData;

        public int starsEarned
        {
            get { return _userData.starsEarned; }
            // Each assignment writes the record immediately.
            set
            {
                _userData.starsEarned = value;
                _userData.Save();
            }
        }

        public int soundstones
        {
            get { return _userData.soundstones; }
        }

        /// <summary>
        /// Negative amounts are added as they are, with no lower bound.
        /// </summary>
        public void IncrementSoundstones(int amount)
        {
            _userData.soundstones += amount;
            _userData.Save();
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            _userData = new InventoryUserData();
            _userData.Load();
        }
    }

    /// <summary>
    /// Saved inventory record.
    /// </summary>
    public class InventoryUserData : UserData
    {
        public InventoryUserData()
        {
            // The key is set before Load or Save can run, since both happen only after
            // construction.
            key = "Inventory";
        }

        public int starsEarned { get; set; }

        public int soundstones { get; set; }

        public override SerializedData Serialize()
        {
            return new InventoryUserDataData { starsEarned = starsEarned, soundstones = soundstones };
        }

        public override void Deserialize(SerializedData rawData)
        {
            // Cast throws InvalidCastException if the data is not InventoryUserDataData.
            var data = rawData.Cast<InventoryUserDataData>();
            starsEarned = data.starsEarned;
            soundstones = data.soundstones;
        }
    }

    /// <summary>
    /// Serialized form of InventoryUserData.
    /// </summary>
    public class InventoryUserDataData : UserDataData
    {
        public int starsEarned;
        public int soundstones;
    }
}
