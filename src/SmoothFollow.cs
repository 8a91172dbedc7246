/*
 * Keeps a camera trailing one chosen vehicle. Start leaves active only the vehicle whose array
 * index matches the saved "SelectedTruck" choice, makes it the target, and passes it to a
 * SmoothLookAt on the same object if there is one. Each LateUpdate then places the camera distance
 * units behind the target along a damped copy of its yaw, at a damped height above it, and aims at
 * it.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;

    [Header("Active Truck")]
    public GameObject[] activeVehicle;

    public int xTruck;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    // Use this for initialization
    void Start()
    {
        // These overwrite whatever distance and height were set in the inspector, on every start.
        distance = 15.7f;
        height = 9.4f;
        xTruck = 0;
        Debug.Log(PlayerPrefs.GetString("SelectedTruck"));
        // xTruck counts vehicles in order, so with SelectedTruck "Truck2" elements 0, 1, 3 and
        // later are hidden and element 2 becomes the target; if no name matches, target keeps its
        // inspector value.
        foreach (GameObject thisVehicle in activeVehicle)
        {
            if (PlayerPrefs.GetString("SelectedTruck") != null)
            {
                if (PlayerPrefs.GetString("SelectedTruck") != "Truck" + xTruck)
                {
                    thisVehicle.SetActive(false);
                }
                else
                {
                    target = thisVehicle.transform;
                }
                xTruck++;
            }
        }
        LookAtSmooth();
    }

    private void LookAtSmooth(){
        if (GetComponent<SmoothLookAt>()) { GetComponent<SmoothLookAt>().LookAtSmooth(target); }
    }

    void LateUpdate()
    {
        if (!target)
            return;

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // With rotationDamping 3 at 50 frames per second the factor is 0.06, so each frame closes
        // 6% of the remaining yaw gap; LerpAngle takes the short way across 0/360.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // The position is rebuilt from the target's current position each frame, so only yaw and
        // height lag behind.
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);
    }
}
