/*
 * Serializable holder pairing a uuid string with a pw string.
 */
using UnityEngine;

[System.Serializable]
public class AccountData
{
    public string uuid;
    public string pw;
}
