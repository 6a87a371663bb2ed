/*
 * Spins its object about its local z axis at 45 degrees per second, scaled by frame time.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class RotateForever : MonoBehaviour
{
    private Transform t;
    private Vector3 rotSpeed = new Vector3(0, 0, 45);

    private void Start()
    {
        t = this.transform;
    }

    private void Update()
    {
        t.Rotate(rotSpeed * Time.deltaTime);
    }
}
