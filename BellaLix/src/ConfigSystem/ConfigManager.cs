/*
 * Reads typed settings from the "config" text resource, parsed once on Awake into a JSON object.
 * Every getter goes through Value, which converts the token stored under the key to the requested
 * type, or returns the caller's default when the key is absent. If the resource is missing, the
 * object is empty, so every getter returns its default.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ConfigSystem
{
    /// <summary>
    /// Values by key from the "config" resource (a flat JSON object); a key that is absent gives the default.
    /// </summary>
    public class ConfigManager : Singleton<ConfigManager>
    {
        protected JObject _config;

        public float Float(string key, float defaultValue)
        {
            return Value(key, defaultValue);
        }

        public bool Bool(string key, bool defaultValue)
        {
            return Value(key, defaultValue);
        }

        public string String(string key, string defaultValue)
        {
            return Value(key, defaultValue);
        }

        public Color Color(string key, string defaultHTML)
        {
            return Value(key, defaultHTML).FromHTML();
        }

        /// <summary>
        /// Stored as [x, y, z].
        /// </summary>
        public Vector3 Vector3(string key, Vector3 defaultValue)
        {
            // The default is packed as a float array so a stored [x, y, z] and the fallback share
            // one conversion; a default of (1, 2, 3) becomes [1, 2, 3] when the key is absent.
            var value = Value(key, new[] { defaultValue.x, defaultValue.y, defaultValue.z });
            return new Vector3(value[0], value[1], value[2]);
        }

        protected T Value<T>(string key, T defaultValue)
        {
            var token = _config[key];
            return token == null ? defaultValue : token.ToObject<T>();
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();
            var asset = Resources.Load<TextAsset>("config");
            _config = asset == null ? new JObject() : JObject.Parse(asset.text);
        }
    }
}
