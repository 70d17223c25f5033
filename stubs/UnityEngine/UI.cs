// Stand-in for the Unity engine's UI and event system, which are not rebuilt here. Every Image
// catches the pointer within 50 units of its position; the last one made is on top.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0, 1); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake()
        {
            current = this;
        }

        // The active UI objects under the pointer, topmost first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            for (int i = GameObject.all.Count - 1; i >= 0; i--)
            {
                GameObject ui = GameObject.all[i];
                Vector3 at = ui.transform.position;
                if (ui.activeSelf && ui.GetComponent<UI.Image>() != null && Math.Abs(at.x - eventData.position.x) <= 50 && Math.Abs(at.y - eventData.position.y) <= 50)
                {
                    raycastResults.Add(new RaycastResult { gameObject = ui });
                }
            }
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

// Only named by a using line in Destination.
namespace UnityEngine.Advertisements
{
}
