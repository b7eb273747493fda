/*
 * At startup, sets the shared menu button's callback to ShowMainMenu, which opens the
 * "Menu/MainMenuUI" window.
 */
using UnityEngine;
using UserInterface_Old;
using BellaLix;

namespace BellaLix {
	public class MenuManager : Singleton<MenuManager> {
		public void ShowMainMenu () {
			UIManager.instance.CreateAndShowWindow("Menu/MainMenuUI");
		}
		
		protected override void AwakeBehavior () {
			base.AwakeBehavior();
			
			UIMenuButtonManager.instance.button.callback = ShowMainMenu;
		}
	}
}
