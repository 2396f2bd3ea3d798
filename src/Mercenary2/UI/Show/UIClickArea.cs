using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show
{
    /// <summary>
    /// Closes a tips area when it is tapped: the tap goes to closeHandler. areaBack is the
    /// picture that marks the area.
    /// </summary>
    public class UIClickArea : MonoBehaviour
    {
        public LJUIEventWidget.MessageListener closeHandler;
        public UISprite areaBack;

        void OnClick()
        {
            if (closeHandler != null)
            {
                closeHandler(gameObject);
            }
        }
    }
}
