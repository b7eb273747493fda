using UnityEngine;

namespace UserInterface
{
    /// <summary>
    /// Holds the UI layer that blocks spawn into; Hide and Show switch the whole layer off and on.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        public GameObject layer;

        public void Show()
        {
            layer.SetActive(true);
        }

        public void Hide()
        {
            layer.SetActive(false);
        }
    }
}
