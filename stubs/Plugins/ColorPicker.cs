// Stand-in for the uCPf colour-picker plug-in's ColorPicker: holds the picked colour and shows it on the preview swatch.
using UnityEngine;
using UnityEngine.UI;

namespace uCPf
{
    public class ColorPicker : MonoBehaviour
    {
        public Image preview;

        private Color _color = Color.white;

        /// <summary>
        /// The picked colour; setting it also colours the preview swatch.
        /// </summary>
        public Color color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                preview.color = value;
            }
        }
    }
}
