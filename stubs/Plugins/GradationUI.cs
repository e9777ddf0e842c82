// Stand-in for the uCPf colour-picker plug-in's GradationUI: a four-corner colour gradient on a UI graphic; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace uCPf
{
    public class GradationUI : MonoBehaviour
    {
        public Color[] colors = new Color[4] { Color.white, Color.white, Color.white, Color.white };

        /// <summary>
        /// Hands the colours on to the graphic: the Image on this object, if any, takes colors[0].
        /// </summary>
        public void UpdateColors()
        {
            Image image = GetComponent<Image>();
            if (image != null)
            {
                image.color = colors[0];
            }
        }
    }
}
