// Stand-in for the on-screen joystick control, which comes from outside the project: the host
// sets Horizontal and Vertical.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public float Horizontal { get; set; }
    public float Vertical { get; set; }
}
