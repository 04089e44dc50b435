/*
 * Serializable wrapper holding a single integer id.
 */
using UnityEngine;

[System.Serializable]
public class MemberIdData
{
    public int id;
}
