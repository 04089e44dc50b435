/*
 * Serializable power and duration of one skill, set in the inspector or in each character's Awake.
 */
using UnityEngine;

[System.Serializable]
public class SkillData {
    [SerializeField]
    private double power;
    [SerializeField]
    private float time;

    public double Power {
        get {
            return power;
        }
        set {
            power = value;
        }
    }
    public float Time {
        get {
            return time;
        }
        set {
            time = value;
        }
    }
}
