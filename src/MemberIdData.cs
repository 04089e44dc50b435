using UnityEngine;

[System.Serializable]
public class Data1
{
    /// <summary>
    /// Serializable record for server data.
    /// </summary>
    public int id;
}
