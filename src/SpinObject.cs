using UnityEngine;

/// <summary>
/// Spin object in given direction.
/// </summary>
public class SpinObject : MonoBehaviour
{
    /// <summary>
    /// The spinning speed around the up axis.
    /// </summary>
    public float speed;

    /// <summary>
    /// The rotation of the object relative to parent.
    /// </summary>
    public Vector3 rotation;

    /// <summary>
    /// Flag to control spin in Editor.
    /// </summary>
    public bool spin = true;

    /// <summary>
    /// Flag to center object.
    /// </summary>
    public bool center = true;

    // Use this for initialization
    void Start()
    {
        // This caches the starting local angles. Spin never reads them.
        rotation = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        Spin();
    }

    /// <summary>
    /// Spins the object around its up axis.
    /// </summary>
    private void Spin()
    {
        if (spin)
        {
            if (center)
            {
                // Pins the object to its parent's origin every frame, overriding any other
                // movement.
                transform.localPosition = Vector3.zero;
            }

            // Scaled by frame time, so speed is degrees per second: 90 gives a quarter turn each
            // second.
            transform.RotateAround(transform.position, transform.up, speed * Time.deltaTime);
        }
    }
}
