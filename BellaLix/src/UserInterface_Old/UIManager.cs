/*
 * Tracks the windows spawned under its own object. CloseUI destroys every tracked window, empties
 * the list and raises OnUIClosed. With no windows open it returns early, so OnUIClosed fires only
 * when something was closed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UserInterface_Old
{
    /// <summary>
    /// The older window UI: windows open on top of each other and CloseUI closes them all.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        public delegate void UIClosed();

        public event UIClosed OnUIClosed;

        protected List<GameObject> _windows = new List<GameObject>();

        public GameObject CreateAndShowWindow(string path)
        {
            // Windows are attached under this manager's own object, not under a separate UI layer.
            var window = PoolManager.instance.SpawnAndAttach<Transform>(path, gameObject).gameObject;
            _windows.Add(window);
            return window;
        }

        public void CloseUI()
        {
            if (_windows.Count == 0)
            {
                return;
            }
            foreach (var window in _windows)
            {
                Destroy(window);
            }
            _windows.Clear();

            // Copying the delegate first means a listener that unsubscribes between the check and
            // the call cannot cause a call through null.
            var handler = OnUIClosed;
            if (handler != null) handler();
        }
    }
}
