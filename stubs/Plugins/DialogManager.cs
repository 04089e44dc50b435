// Stand-in for the native DialogManager plugin: prints the dialog; the player closes it on the next frame.
using System;

public class DialogManager
{
    public static readonly DialogManager Instance = new DialogManager();
    string close = "Close";

    public void SetLabel(string decide, string cancel, string close) { this.close = close; }

    public void ShowSubmitDialog(string message, Action<bool> callback)
    {
        Console.WriteLine("[Dialog] " + message + " [" + close + "]");
        PluginRunner.Later(() => callback?.Invoke(true));
    }
}
