/*
 * Shows the galaxy map. Show switches to the Map screen, loads the "map" resource and, on the
 * first call only, spawns a node for each galaxy, solar system and planet. Each node gets a body
 * child and an overlay on the overlay canvas. Nodes sit in one centred row. The container and
 * overlay canvas are active only on the Map screen, through the screen-change handler subscribed
 * in Awake.
 */
using System.Collections.Generic;
using BellaLix;
using ResourceSystem;
using RSG;
using UnityEngine;
using ViewportSystem;

namespace MapSystem
{
    /// <summary>
    /// Shows the galaxy map on the Map screen: a node, body and overlay for the galaxy and for
    /// each of its solar systems and planets, in a row before the default view.
    /// </summary>
    public class MapManager : Singleton<MapManager>
    {
        [SerializeField] protected Canvas _overlayCanvas;
        [SerializeField] protected GameObject _container;
        /// <summary>
        /// The order follows the map depth-first, and the position of each node in the row depends
        /// on its index here.
        /// </summary>
        protected List<CelestialMapNode> _nodes = new List<CelestialMapNode>();
        protected float _nodeSpacing = 3f;

        public Canvas overlayCanvas
        {
            get { return _overlayCanvas; }
        }

        /// <summary>
        /// Nodes are spawned on the first call and reused after.
        /// </summary>
        public IPromise Show()
        {
            // The screen changes first, so OnScreenChanged activates the container and canvas
            // before nodes are spawned into them.
            ScreenManager.instance.ChangeScreen(ScreenManager.Screen.Map);
            ViewportManager.instance.ResetView();

            return ResourceManager.instance.Load<MapResource>("map").Then(resource =>
            {
                // This guard makes later Show calls reuse the nodes already spawned, even if the
                // resource holds different content.
                if (_nodes.Count > 0)
                {
                    return;
                }

                foreach (var galaxy in resource.galaxies)
                {
                    SpawnNode(galaxy, "Map/GalaxyMapNodeBody");
                    foreach (var solarSystem in galaxy.solarSystems)
                    {
                        SpawnNode(solarSystem, "Map/CelestialMapNodeBody");
                        foreach (var planet in solarSystem.planets)
                        {
                            SpawnNode(planet, "Map/CelestialMapNodeBody");
                        }
                    }
                }

                for (var i = 0; i < _nodes.Count; i++)
                {
                    // Centres the row on zero. With 5 nodes and spacing 3, i runs 0 to 4, giving x
                    // = -6, -3, 0, 3, 6.
                    _nodes[i].transform.localPosition = new Vector3((i - (_nodes.Count - 1) / 2f) * _nodeSpacing, 0f, 0f);
                }
            });
        }

        protected void SpawnNode(MapNodeResource resource, string bodyPath)
        {
            var node = PoolManager.instance.SpawnAndAttach<CelestialMapNode>("Map/CelestialMapNode", _container);
            node.resource = resource;
            _nodes.Add(node);

            // The body is parented to the node, so it moves with the node's row position.
            var body = PoolManager.instance.SpawnAndAttach<MapNodeBody>(bodyPath, node.gameObject);
            body.color1 = resource.color1;
            body.color2 = resource.color2;

            // The overlay lives under the overlay canvas, not the node, and Initialize gives it
            // the node it follows.
            var overlay = PoolManager.instance.SpawnAndAttach<CelestialMapNodeOverlay>("Map/CelestialMapNodeOverlay", _overlayCanvas.gameObject);
            overlay.Initialize(node);
            overlay.Show();
        }

        /// <summary>
        /// Nodes and overlays show only on the Map screen.
        /// </summary>
        protected void OnScreenChanged(ScreenManager.Screen current, ScreenManager.Screen previous)
        {
            // The object's active state is set on every screen change, so leaving the Map screen
            // hides both the world nodes and the overlays.
            var visible = current == ScreenManager.Screen.Map;
            _container.SetActive(visible);
            _overlayCanvas.gameObject.SetActive(visible);
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            ScreenManager.instance.OnScreenChanged += OnScreenChanged;
        }
    }
}
