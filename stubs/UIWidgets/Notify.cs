// Stand-in for the New UI Widgets asset's Notify (UIWidgets): not rebuilt; frees nothing.
using UnityEngine;

namespace UIWidgets
{
    public class Notify : MonoBehaviour
    {
        public static void FreeSlide(RectTransform rect) { }
    }
}
