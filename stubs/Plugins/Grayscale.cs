// Stands in for the Grayscale camera image effect (Unity Standard Assets): rendering is blank, so it only keeps its enabled state.
using UnityEngine;

public class Grayscale : MonoBehaviour { }
