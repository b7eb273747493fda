using System.Collections.Generic;
using BellaLix;
using ResourceSystem;
using RSG;
using UnityEngine;

namespace PathSystem
{
    /// <summary>
    /// Loads its path, spawns a node and an overlay per planet in a row before the default view,
    /// shows them on the Path screen and opens the start panel of a selected planet that is
    /// unlocked.
    /// </summary>
    public class PathManager : Singleton<PathManager>
    {
        [SerializeField] protected Canvas _overlayCanvas;
        [SerializeField] protected GameObject _container;
        protected List<PathNode> _nodes = new List<PathNode>();
        protected PathNode _selectedNode;
        protected IPromise _loading;
        protected float _nodeSpacing = 3f;

        public Canvas overlayCanvas
        {
            get { return _overlayCanvas; }
        }

        protected virtual string resourceId
        {
            get { return "path"; }
        }

        public IPromise Show()
        {
            LevelManager.instance.CloseCurrentLevel();
            ScreenManager.instance.ChangeScreen(ScreenManager.Screen.Path);
            return _loading;
        }

        public int GetIndexOfNode(string id)
        {
            return _nodes.FindIndex(node => node.resource.id == id);
        }

        public PathNode GetNode(int index)
        {
            return index >= 0 && index < _nodes.Count ? _nodes[index] : null;
        }

        public PathNode GetNode(string id)
        {
            return GetNode(GetIndexOfNode(id));
        }

        public void SelectNode(PathNode node)
        {
            var planetResource = ((PathPlanetNode)node).planetResource;
            if (planetResource.GetLocked())
            {
                return;
            }

            _selectedNode = node;
            LevelManager.instance.ShowLevelStartUI(planetResource);
        }

        /// <summary>
        /// The camera stays where it is; only the selection happens.
        /// </summary>
        public void FocusAndSelectNodeAnimated(string id)
        {
            SelectNode(GetNode(id));
        }

        public void UnselectNode()
        {
            _selectedNode = null;
        }

        /// <summary>
        /// All nodes exist before any overlay is initialized, because an overlay's lock state reads
        /// the node before its own.
        /// </summary>
        protected void SpawnNodes(PathResource resource)
        {
            foreach (var planetResource in resource.planets)
            {
                var node = PoolManager.instance.SpawnAndAttach<PathPlanetNode>("Path/PathPlanetNode", _container);
                node.resource = planetResource;
                node.index = _nodes.Count;
                node.transform.localPosition = new Vector3((node.index - (resource.planets.Count - 1) / 2f) * _nodeSpacing, 0f, 0f);
                _nodes.Add(node);
            }

            foreach (var node in _nodes)
            {
                node.overlay = PoolManager.instance.SpawnAndAttach<PathPlanetNodeOverlay>("Path/PathPlanetNodeOverlay", _overlayCanvas.gameObject);
                node.overlay.Initialize(node);
            }

            UpdateVisibility();
        }

        /// <summary>
        /// Nodes and overlays show only on the Path screen.
        /// </summary>
        protected void UpdateVisibility()
        {
            var visible = ScreenManager.instance.current == ScreenManager.Screen.Path;
            _container.SetActive(visible);
            _overlayCanvas.gameObject.SetActive(visible);
        }

        /// <summary>
        /// The navigation block comes with the path; leaving the path removes it and collapses the
        /// open start panel.
        /// </summary>
        protected void OnScreenChanged(ScreenManager.Screen current, ScreenManager.Screen previous)
        {
            UpdateVisibility();
            if (current == ScreenManager.Screen.Path && previous != ScreenManager.Screen.Path)
            {
                NavigationManager.instance.Show();
            }
            else if (current != ScreenManager.Screen.Path && previous == ScreenManager.Screen.Path)
            {
                NavigationManager.instance.Hide();
                var startPanel = FindObjectOfType<LevelStartUIBlock>();
                if (startPanel != null)
                {
                    startPanel.Collapse();
                }
            }
        }

        /// <summary>
        /// The path is built as soon as it loads, so lock rules and suggestions can read its nodes
        /// before it is first shown.
        /// </summary>
        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            ScreenManager.instance.OnScreenChanged += OnScreenChanged;
            _loading = ResourceManager.instance.Load<PathResource>(resourceId).Then(resource => SpawnNodes(resource));
        }
    }
}
