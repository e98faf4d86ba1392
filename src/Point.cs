using UnityEngine;

/// <summary>
/// Marks the gunman's fire position.
/// </summary>
public class Point : MonoBehaviour { }
