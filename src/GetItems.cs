/*
 * Three public integer fields in a class marked Serializable for Unity.
 */
using System;
using UnityEngine;

[Serializable]
public class GetItems
{
    public int Ruby;
    public int Stone;
    public int Potion;
}
