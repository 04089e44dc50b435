using UnityEngine;

[System.Serializable]
public class Data2
{
    /// <summary>
    /// Serializable account record.
    /// </summary>
    public string uuid;
    public string pw;
}
