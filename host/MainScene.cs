using System;
using BellaLix;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The objects the game's main scene holds: the managers that must listen from the start, and
    /// the camera's image effect. The rest are made on demand by their singletons.
    /// </summary>
    public static class MainScene
    {
        static readonly Type[] Managers =
        {
            typeof(PrivacySystem.PrivacyManager),
            typeof(GameViewportManager),
            typeof(OdysseyPathManager),
            typeof(MapSystem.MapManager),
            typeof(LevelManager),
            typeof(TutorialManager),
            typeof(NavigationManager),
            typeof(MenuManager),
            typeof(LoadingManager),
            typeof(StaminaUIManager),
            typeof(GameAdManager),
            typeof(GameIAPManager),
            typeof(TemporalEffectsManager),
            typeof(ColorSkybox),
            typeof(InputSystem.InputEventStream),
        };

        public static void Load()
        {
            foreach (var type in Managers)
            {
                new GameObject(type.Name).AddComponent(type);
            }
            Camera.main.gameObject.AddComponent<DarknessImageEffect>();
        }
    }
}
