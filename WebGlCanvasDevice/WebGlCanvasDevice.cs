/*
 * Declares an empty Unity component that adds no fields, methods or behaviour of its own.
 */
using UnityEngine;

public class WebGlCanvasDevice : MonoBehaviour
{
}
