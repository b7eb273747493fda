// Stands in for MaterialUI (the Material Design UI kit): its vector icon graphic and its snackbar.
using UnityEngine;
using UnityEngine.UI;

namespace MaterialUI
{
    /// <summary>
    /// An icon drawn from a vector glyph; here a plain Graphic with its colour.
    /// </summary>
    public class VectorImage : Graphic
    {
    }

    /// <summary>
    /// Shows a short message on the screen: a "Snackbar" object with a Text, replacing an older one.
    /// The message is also logged.
    /// </summary>
    public static class SnackbarManager
    {
        static GameObject _snackbar;

        public static void Show(string text)
        {
            if (_snackbar != null)
            {
                Object.Destroy(_snackbar);
            }
            _snackbar = new GameObject("Snackbar");
            _snackbar.AddComponent<Text>().text = text;
            Debug.Log("[Snackbar] " + text);
        }
    }
}
