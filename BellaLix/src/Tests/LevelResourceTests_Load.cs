/*
 * Loads the "level.test" level resource through the resource manager, with assets taken from Unity
 * Resources. It then asserts that the planet template, planet colors, song template phases, first
 * mix, loop groups and song colors match expected values. The checks run in the load's success
 * callback, and Pass is reached only after all of them. A rejected load is logged as an error and
 * never calls Pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ResourceSystem;
using AssetSystem;
using TestSystem;
using BellaLix;

namespace BellaLix.Tests {
	public class LevelResourceTests_Load:TestBehavior {
		protected string resourceId="level.test";

		protected override void Start() {
			base.Start();

			// The source is added before the load starts, so the assets the resource refers to can
			// be resolved from Resources folders during that load.
			AssetManager.instance.AddSource(new ResourcesAssetSource());

			ResourceManager.instance.Load<LevelResource>(resourceId)
				.Then(resource=>{
					// The first phase's freeplay flag is compared against this, so it is expected
					// to be true.
					var value=true;

					Assert(resource.id==resourceId);

					Assert(resource.planet.template.surface.layer=="Glass");

					// SequenceEqual compares order and length, so a list with an extra, missing or
					// reordered entry fails.
					Assert(resource.planet.template.atmosphere.stratospheres.SequenceEqual(new List<string>{"Nebula"}));
					Assert(resource.planet.template.atmosphere.weathers.SequenceEqual(new List<string>{"Fireflies"}));

					Assert(resource.planet.colors.id=="colors.planet.purple01");
					Assert(resource.planet.colors.primary1==ColorE.FromHTML(@"#482FA8"));
					Assert(resource.planet.colors.primary2==ColorE.FromHTML(@"#937A8B"));

					Assert(resource.song.template.name=="ABCB song");
					Assert(resource.song.template.numSections==2);
					Assert(resource.song.template.numLayers==3);
					Assert(resource.song.template.phases.Count==9);
					Assert(resource.song.template.phases[0].name=="Atmosphere");
					Assert(resource.song.template.phases[0].freeplay==value);
					Assert(resource.song.template.phases[0].layer==0);
					Assert(resource.song.template.phases[0].lengthInMeasures==2);
					Assert(resource.song.template.phases[0].loopGroups.SequenceEqual(new List<int>{0,1}));
					Assert(resource.song.template.phases[0].name=="Atmosphere");
					Assert(resource.song.template.phases[0].section==0);
					Assert(resource.song.template.phases[0].enterTransition.lengthInMeasures==1);
					Assert(resource.song.template.phases[0].enterTransition.loopGroups.SequenceEqual(new List<int>{7}));
					Assert(resource.song.template.phases[0].exitTransition.lengthInMeasures==2);
					Assert(resource.song.template.phases[0].exitTransition.loopGroups.SequenceEqual(new List<int>{8}));

					Assert(resource.song.mixes.Count==2);
					Assert(resource.song.mixes[0].name=="Easy");
					Assert(resource.song.mixes[0].tempo==1.5f);
					Assert(resource.song.mixes[0].beatsPerMeasure==4);

					{
						Assert(resource.song.mixes[0].leads.Count==2);
						Assert(resource.song.mixes[0].leads[0].numChannels==2);
						Assert(resource.song.mixes[0].leads[0].notesPerBeat==4);
						Assert(resource.song.mixes[0].leads[0].numNotes==16);

						Assert(resource.song.mixes[0].leads[0].sections.Count==2);
						Assert(resource.song.mixes[0].leads[0].sections[0].channels.Count==2);
						Assert(resource.song.mixes[0].leads[0].sections[0].channels[0].sample.id=="sample.kit2.snare01");
						// Sample ids and clip names differ only by prefix: "sample.kit2.snare01"
						// is backed by the clip "clip.sample.kit2.snare01".
						Assert(resource.song.mixes[0].leads[0].sections[0].channels[0].sample.clip.name=="clip.sample.kit2.snare01");

						// Sixteen steps match numNotes 16 at 4 notes per beat, so the steps form
						// four beats. Hits sit at zero-based steps 4 and 12, which are the first
						// steps of the second and fourth beats.
						Assert(resource.song.mixes[0].leads[0].sections[0].channels[0].sequence.SequenceEqual(new List<int>{0,0,0,0,	1,0,0,0,	0,0,0,0,	1,0,0,0}));
					}

					// Seven loop groups are expected, but only the first group's single loop is
					// inspected.
					Assert(resource.song.loopGroups.Count==7);
					{
						Assert(resource.song.loopGroups[0].loops.Count==1);

						// Here the relation runs the other way: the loop id is the clip name with
						// a "loop." prefix added.
						Assert(resource.song.loopGroups[0].loops[0].id=="loop.Chords C Major 106bpm Swing C_C_Bb_Bb_F_F_F_F Logan Ensemble Metal Heart  Poly Pluckings Mellow Low Pluck 1");
						Assert(resource.song.loopGroups[0].loops[0].clip.name=="Chords C Major 106bpm Swing C_C_Bb_Bb_F_F_F_F Logan Ensemble Metal Heart  Poly Pluckings Mellow Low Pluck 1");
					}

					Assert(resource.song.colors.channels.Count==4);
					Assert(resource.song.colors.channels[0]==ColorE.FromHTML(@"#9283BB"));

					Pass();
				})
				.Catch(error=>{
					LogE.Error(this,error);
				});
		}
	}
}
