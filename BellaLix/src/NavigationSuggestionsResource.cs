/*
 * Loads the suggestion list from its asset's JSON and turns each serialized entry into a
 * NavigationSuggestionResource, keeping list order. Serialize rebuilds the data form by asking
 * each entry to serialize itself and casting the result back.
 */
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using Interfaces;
using ResourceSystem;

namespace BellaLix
{
    /// <summary>
    /// The ordered list of suggested levels to play next.
    /// </summary>
    public class NavigationSuggestionsResource : SerializableResource
    {
        public List<NavigationSuggestionResource> suggestions { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            // The base generic helper parses the asset text as NavigationSuggestionsData and then
            // calls Deserialize with it.
            base.DeserializeFromAsset<NavigationSuggestionsData>(asset);
        }

        public override void Deserialize(SerializedData rawData)
        {
            suggestions = ((NavigationSuggestionsData)rawData).suggestions.Select(data => new NavigationSuggestionResource(data)).ToList();
        }

        public override SerializedData Serialize()
        {
            return new NavigationSuggestionsData { suggestions = suggestions.Select(suggestion => (NavigationSuggestionData)suggestion.Serialize()).ToList() };
        }
    }

    /// <summary>
    /// Serialized suggestions list.
    /// </summary>
    public class NavigationSuggestionsData : SerializedData
    {
        public List<NavigationSuggestionData> suggestions;
    }
}
