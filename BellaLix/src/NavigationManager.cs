/*
 * Keeps track of which entry in a loaded list of navigation suggestions the player should do next,
 * saves that position in NavigationUserData, and shows it in a NavigationUIBlock. AwakeBehavior
 * restores the saved index, starts the asynchronous load of the list and listens for completed
 * levels; until the load resolves, every query returns no suggestion. Completing the current
 * suggestion's level in its game mode advances the index. UpdateCurrentSuggestion then moves it on
 * to the next suggestion that is neither completed nor locked.
 */
using RSG;
using AdvancedInspector;
using UserInterface;
using UnityEngine;
using ResourceSystem;

namespace BellaLix {
	public class NavigationManager : Singleton<NavigationManager> {
		private static string _resourceId = "navigation.suggestions";
		
		protected int _currentSuggestionIndex = 0;
		
		protected NavigationUIBlock _block;
		
		[Inspect]
		protected NavigationSuggestionsResource _resource;
		
		protected NavigationUserData _userData;
		
		/// <summary>
		/// Every assignment through this property writes the index to user data and saves it.
		/// AwakeBehavior sets the backing field directly, so restoring the saved value does not
		/// trigger a save.
		/// </summary>
		[Inspect]
		protected int currentSuggestionIndex {
			get {
				return _currentSuggestionIndex;
			}
			set {
				_currentSuggestionIndex = value;
				_userData.currentSuggestionIndex = currentSuggestionIndex;
				_userData.Save();
			}
		}
		
		protected NavigationSuggestionResource currentSuggestion {
			get {
				if(_resource == null) {
					return null;
				}
				
				// Out-of-range indices, including the -1 stored when nothing is left, return no
				// suggestion.
				if(currentSuggestionIndex < 0 ||
				   currentSuggestionIndex >= _resource.suggestions.Count) {
					return null;
				}
				
				return _resource.suggestions[currentSuggestionIndex];
			}
		}
		
		protected bool currentSuggestionIsTutorial {
			get {
				if(currentSuggestion == null) {
					return false;
				}
				
				return currentSuggestion.planet.planetResource.tutorial;
			}
		}
		
		public IPromise Collapse () {
			if(_block == null) {
				return Promise.Resolved();
			}
			
			return _block.Collapse();
		}
		
		public IPromise Expand () {
			if(_block == null) {
				return Promise.Resolved();
			}
			
			return _block.Expand();
		}
		
		public IPromise Hide (bool animated = true) {
			if(_block == null) {
				return Promise.Resolved();
			}
			
			// _block is cleared right away, so a following Show spawns a new block while this one
			// may still be animating out.
			IPromise promise = _block.HideAndRemove(animated);
			
			_block = null;
			
			return promise;
		}
		
		public void Show (UIBlock.State startState = UIBlock.State.Expanded) {
			// Any existing block is removed first, so at most one navigation block is tracked at a
			// time.
			Hide();
			
			UpdateCurrentSuggestion();
			
			// Nothing is spawned while the suggestions are still loading or when none remain.
			if(currentSuggestion == null) {
				return;
			}
			
			_block = UIBlock.SpawnAndShow<NavigationUIBlock>(
				"Navigation/UI/Navigation",
				startState,
				false,
				!currentSuggestionIsTutorial
			);
		}
		
		public NavigationSuggestionResource GetCurrentSuggestion () {
			UpdateCurrentSuggestion();
			
			return currentSuggestion;
		}
		
		protected void LoadSuggestions () {
			// _resource stays null until this promise resolves, and a failure is only logged.
			ResourceManager.instance.Load<NavigationSuggestionsResource>(_resourceId)
				.Then(resource =>
					_resource = resource
				)
				.Catch(error =>
					this.Error("Could not load Navigation suggestions data from " + _resourceId + ". Resource system returned error: " + error)
				);
		}
		
		protected void UpdateCurrentSuggestion () {
			if(_resource == null) {
				return;
			}
			
			// The search starts at the current index so the position keeps moving forward: if
			// suggestion 2 is completed and 3 is open, index 2 becomes 3, even when an earlier
			// suggestion is still open.
			if(currentSuggestion != null) {
				int currentIndexCheck = LookForSuggestion(currentSuggestionIndex);
				
				if(currentIndexCheck >= 0) {
					currentSuggestionIndex = currentIndexCheck;
					
					return;
				}
			}
			
			// The search restarts at 0 only when nothing from the current index onward is open; if
			// every suggestion is completed or locked, the index becomes -1.
			int updateCheck = LookForSuggestion(0);
			
			if(updateCheck < 0) {
				this.Error("No suggestion was found when trying to update the current suggestion.");
				currentSuggestionIndex = -1;
				return;
			}
			
			currentSuggestionIndex = updateCheck;
		}
		
		protected int LookForSuggestion (int startIndex) {
			if(_resource == null) {
				return -1;
			}
			
			// Returns the first index at or after startIndex whose suggestion is neither completed
			// nor locked, or -1 if there is none.
			for(int i = startIndex; i < _resource.suggestions.Count; i++) {
				NavigationSuggestionResource suggestion = _resource.suggestions[i];
				
				if(suggestion.completed) {
					continue;
				}
				
				if(suggestion.locked) {
					continue;
				}
				
				return i;
			}
			
			return -1;
		}
		
		protected void OnLevelCompleted (
			string levelId,
			SinglePlayerGameplay.GameMode gameMode
		) {
			if(currentSuggestion == null) {
				return;
			}
			
			if(levelId != currentSuggestion.levelId) {
				return;
			}
			
			if(gameMode != currentSuggestion.gameMode) {
				return;
			}
			
			// The index advances only when both the level id and the game mode match. The new
			// index is not checked here; the next UpdateCurrentSuggestion call corrects it.
			currentSuggestionIndex++;
		}
		
		protected override void AwakeBehavior () {
			base.AwakeBehavior();
			
			// User data is fetched first, because the index setter writes into it.
			_userData = NavigationUserData.Get();
			
			LoadSuggestions();
			
			_currentSuggestionIndex = _userData.currentSuggestionIndex;
			
			LevelManager.instance.OnLevelCompleted += OnLevelCompleted;
		}
	}
}
