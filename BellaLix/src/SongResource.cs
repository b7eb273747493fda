/*
 * Builds a whole song from SongData in two steps. Deserialize, which the constructor runs, builds
 * the template, the mixes and the loop groups at once but keeps only the id of the colours.
 * LoadDependencies must then run before colors is set or any loop is loaded. It loads the colours
 * by id and, alongside them, the dependencies of every channel in every mix and of every loop
 * group, and it resolves when all three finish.
 */
using System.Collections.Generic;
using System.Linq;
using Interfaces;
using ResourceSystem;
using RSG;

namespace BellaLix
{
    /// <summary>
    /// A level's song: its template (phases), its mixes of leads, its loop groups and its colours.
    /// </summary>
    public class SongResource : SerializableResource
    {
        protected string _colorsId;

        public SongResource(SongData data)
        {
            Deserialize(data);
        }

        public SongTemplateResource template { get; protected set; }

        public List<SongMixResource> mixes { get; protected set; }

        public List<SongLoopGroupResource> loopGroups { get; protected set; }

        public SongColorsResource colors { get; protected set; }

        public override IPromise LoadDependencies()
        {
            return Promise.All(
                ResourceManager.instance.Load<SongColorsResource>(_colorsId).Then(loaded => { colors = loaded; }),
                ResourceManager.instance.LoadDependenciesForResources(
                    mixes.SelectMany(mix => mix.leads).SelectMany(lead => lead.sections).SelectMany(section => section.channels).ToArray()),
                ResourceManager.instance.LoadDependenciesForResources(loopGroups.ToArray()));
        }

        public override void Deserialize(SerializedData rawData)
        {
            var data = rawData.Cast<SongData>();
            template = new SongTemplateResource(data.template);
            mixes = data.mixes.Select(mix => new SongMixResource(mix)).ToList();
            loopGroups = data.loopGroups.Select(loopGroup => new SongLoopGroupResource(loopGroup)).ToList();
            // Only the id is kept here; colors stays null until LoadDependencies has loaded it.
            _colorsId = data.colors;
        }

        public override SerializedData Serialize()
        {
            return new SongData()
            {
                template = template.Serialize().Cast<SongTemplateData>(),
                mixes = mixes.Select(mix => mix.Serialize().Cast<SongMixData>()).ToList(),
                loopGroups = loopGroups.Select(loopGroup => loopGroup.Serialize().Cast<SongLoopGroupData>()).ToList(),
                colors = _colorsId,
            };
        }
    }
}
