/*
 * Keeps a pooled set of grid lines, one per fixed beat interval, inside a window around the
 * conductor's current beat. Update pushes the beat into _endlessWatcher each frame.
 * CreateElementsInRange and DestroyElementsInRange are the IEndlessGenerator entry points that
 * spawn lines into _container and reclaim them by beat range. Each line is highlighted by its beat
 * relative to beatsPerMeasure, and changing that property re-highlights every live line.
 */
namespace BellaLix {
	using System.Collections.Generic;
	using UnityEngine;

	public class Grid : Behavior, EndlessSystem.IEndlessGenerator {
		// Fields

		[SerializeField, NotNull] protected GameObject _container;
		[SerializeField, NotNull] protected EndlessSystem.EndlessWatcher _endlessWatcher;
		protected float _lineIntervalBeats;
		/// <summary>
		/// Live lines. _linesToDestroy is a scratch list, so lines can be removed from _lines
		/// without changing it while it is being enumerated.
		/// </summary>
		protected List<GridLine> _lines = new List<GridLine>();
		protected List<GridLine> _linesToDestroy = new List<GridLine>();
		protected int _beatsPerMeasure = 1;
		protected bool _visible;
		protected float _windowRadiusBehind;
		protected float _windowRadiusAhead;

		// Properties

		public int beatsPerMeasure {
			get { return _beatsPerMeasure; }
			set {
				// Every existing line is re-evaluated, because its highlight depends on this
				// value.
				_beatsPerMeasure = value;
				UpdateAllLinesHighlight();
			}
		}

		// Methods

		protected GridLine CreateLine(double beat) {
			var line = Singleton<PoolManager>.instance.SpawnAndAttach<GridLine>("Song/Grid/GridLine", _container.gameObject);
			line.beat = beat;
			// Highlight is set at creation, so a new line matches the current beatsPerMeasure.
			UpdateLineHighlight(line);

			_lines.Add(line);

			return line;
		}

		protected void DestroyLine(GridLine line) {
			_lines.Remove(line);
			Singleton<PoolManager>.instance.Reclaim(line);
		}

		protected void DestroyAllLines() {
			// Copying first is needed: DestroyLine removes from _lines, and removing from a List
			// while enumerating it with foreach throws.
			_linesToDestroy.AddRange(_lines);
			foreach (var line in _linesToDestroy) {
				DestroyLine(line);
			}
			_linesToDestroy.Clear();
		}

		protected void UpdateAllLinesHighlight() {
			foreach (var line in _lines) {
				UpdateLineHighlight(line);
			}
		}

		protected void UpdateLineHighlight(GridLine line) {
			// A line is highlighted only when MathE.Mod of its beat by _beatsPerMeasure is exactly
			// zero.
			line.highlighted = MathE.Mod(line.beat, _beatsPerMeasure) == 0;
		}

		protected void UpdateVisibility() {
			_container.gameObject.SetActive(_visible);
		}

		// IEndlessGenerator

		public void CreateElementsInRange(float startBeat, float endBeat) {
			var rangeLength = MathE.FixedIntervalRangeLength(startBeat, endBeat, _lineIntervalBeats);

			// An empty range spawns nothing and skips building the sequence.
			if (rangeLength == 0) {
				return;
			}

			var range = MathE.FixedIntervalRange(startBeat, endBeat, _lineIntervalBeats);

			foreach (var beat in range) {
				CreateLine(beat);
			}
		}

		public void DestroyElementsInRange(float startBeat, float endBeat) {
			foreach (var line in _lines) {
				// Only lines with startBeat <= beat < endBeat are collected; a line exactly at
				// endBeat stays.
				if (line.beat < startBeat || line.beat >= endBeat) {
					continue;
				}

				_linesToDestroy.Add(line);
			}

			foreach (var line in _linesToDestroy) {
				DestroyLine(line);
			}
			_linesToDestroy.Clear();
		}

		// Events

		protected override void AwakeBehavior() {
			base.AwakeBehavior();

			ApplyConfig();
		}

		protected void Update() {
			// Conductor.beat is narrowed to float for the watcher.
			_endlessWatcher.position = (float)Singleton<ConductorSystem.Conductor>.instance.beat;
		}

		public void OnOwnerReclaim() {
			// All lines go back to the pool before the watcher is told, so nothing stays attached
			// to _container.
			DestroyAllLines();
			_endlessWatcher.OnOwnerReclaim();
		}

		// Configuration

		protected override void ApplyConfig() {
			base.ApplyConfig();

			_lineIntervalBeats =
				Singleton<ConfigSystem.ConfigManager>.instance.Float("grid.lineIntervalBeats", 0.5f);
			_visible = Singleton<ConfigSystem.ConfigManager>.instance.Bool("grid.visible", true);
			_windowRadiusBehind =
				Singleton<ConfigSystem.ConfigManager>.instance.Float("grid.radiusBehind", 1f);
			_windowRadiusAhead =
				Singleton<ConfigSystem.ConfigManager>.instance.Float("grid.radiusAhead", 16f);

			// The configured radii are copied into the watcher, with defaults of 1 behind and 16
			// ahead.
			_endlessWatcher.windowRadiusBehind = _windowRadiusBehind;
			_endlessWatcher.windowRadiusAhead = _windowRadiusAhead;

			// Visibility toggles the whole container, which hides or shows every line at once.
			UpdateVisibility();
		}
	}
}
