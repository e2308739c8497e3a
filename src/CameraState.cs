/*
 * Names the states the game camera can be in.
 */
using UnityEngine;

public enum CameraState { Normal, Cutscene, Boosting, Gesture, SpecialMove };
