using Interfaces;
using Newtonsoft.Json;
using UnityEngine;

namespace UserDataSystem
{
    /// <summary>
    /// A saved record: its data as JSON in PlayerPrefs under its key.
    /// </summary>
    public abstract class UserData
    {
        public string key { get; protected set; }

        /// <summary>
        /// Reads the saved record; without one the values stay at their defaults.
        /// </summary>
        public void Load()
        {
            if (PlayerPrefs.HasKey(key))
            {
                Deserialize((SerializedData)JsonConvert.DeserializeObject(PlayerPrefs.GetString(key), Serialize().GetType()));
            }
        }

        public void Save()
        {
            PlayerPrefs.SetString(key, JsonConvert.SerializeObject(Serialize()));
            PlayerPrefs.Save();
            UserDataManager.instance.TriggerOnChanged();
        }

        public abstract SerializedData Serialize();

        public abstract void Deserialize(SerializedData rawData);
    }
}
