// Stand-in for QuickEngine.Extensions (QuickEngine): helper extension methods on bool, Transform and RectTransform.
using UnityEngine;

namespace QuickEngine.Extensions
{
    public static class ExtensionMethods
    {
        public static int ToInt(this bool value) => value ? 1 : 0;

        public static void SetScale(this Transform transform, float scale) => transform.localScale = new Vector3(scale, scale, scale);

        public static float GetWidth(this RectTransform rect) => rect.sizeDelta.x;
        public static float GetHeight(this RectTransform rect) => rect.sizeDelta.y;
        public static void SetWidth(this RectTransform rect, float width) => rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
        public static void SetHeight(this RectTransform rect, float height) => rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
    }
}
