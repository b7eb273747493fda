/*
 * Builds a planet from embedded data through its constructor. The template is built at once, but
 * the colours are only named by id. LoadDependencies fetches the shared PlanetColorsResource by
 * that id and fills colors when it resolves.
 */
using Interfaces;
using ResourceSystem;
using RSG;

namespace BellaLix
{
    /// <summary>
    /// A level's planet: its template and its colours, loaded by id as a dependency.
    /// </summary>
    public class PlanetResource : SerializableResource
    {
        /// <summary>
        /// Kept apart from colors so Serialize writes back the id rather than the loaded colours,
        /// and so the id is known before colors is filled.
        /// </summary>
        protected string _colorsId;

        public PlanetResource(PlanetData data)
        {
            Deserialize(data);
        }

        public PlanetTemplateResource template { get; protected set; }

        public PlanetColorsResource colors { get; protected set; }

        public override IPromise LoadDependencies()
        {
            return ResourceManager.instance.Load<PlanetColorsResource>(_colorsId).Then(loaded => { colors = loaded; });
        }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<PlanetData>();
            template = new PlanetTemplateResource(data.template);
            _colorsId = data.colors;
        }

        public override SerializedData Serialize()
        {
            return new PlanetData()
            {
                template = template.Serialize().Cast<PlanetTemplateData>(),
                colors = _colorsId,
            };
        }
    }
}
