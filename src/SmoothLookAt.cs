/*
 * Turns this object toward a target each LateUpdate, either at once or by slerping with damping;
 * SmoothFollow hands it the target through LookAtSmooth.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{

    public Transform target;
    public bool smooth;
    public float damping = 6.0f;
    
    public void LookAtSmooth(Transform tar)
    {
        target = tar;
    }

    void LateUpdate()
    {
        if (target)
        {
            if (smooth)
            {
                Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
                // The factor Time.deltaTime * damping, e.g. 0.02 * 6 = 0.12, covers 12% of the
                // remaining angle per frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                transform.LookAt(target);
            }
        }
    }

    void Start()
    {
        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>()) { GetComponent<Rigidbody>().freezeRotation = true; }
    }
}
