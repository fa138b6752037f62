using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen debug panel: shows the latest logged lines on its Text when one is in the scene.
/// </summary>
public class DebugPanel : MonoBehaviour
{
    private static DebugPanel instance;
    private static Queue<string> lines = new Queue<string>();

    public Text debugText;
    public int maxLines = 8;

    void Awake()
    {
        instance = this;
    }

    public static void LogText(string s)
    {
        lines.Enqueue(s);
        // Without a panel the lines are still kept, up to the last panel's limit.
        int max = instance ? instance.maxLines : 8;
        while (lines.Count > max)
        {
            lines.Dequeue();
        }

        if (instance)
        {
            instance.debugText.text = string.Join("\n", lines);
        }
    }
}
