using System.Collections.Generic;

namespace com.syderex.ShootAndDunk
{
    /// <summary>
    /// The menu windows, by the names of their objects: showing one hides all the others.
    /// </summary>
    public static class KMUIWindow
    {
        public static readonly List<UIPanel> allWindows = new List<UIPanel>();

        public static void Add(UIPanel window)
        {
            allWindows.Add(window);
        }

        public static void Show(string windowName)
        {
            foreach (UIPanel window in allWindows)
            {
                window.gameObject.SetActive(window.name == windowName);
            }
        }
    }
}
