/*
 * Moves the camera between viewpoints. Start places it at startPosition, a left click on a
 * collider tagged "MoveablePosition" retargets it to that object's "cameraPos" child, and GoBack
 * retargets it to the start. Each frame Update lerps the position toward currentTransform and
 * slerps the rotation toward it, except while the right mouse button is held or the target is the
 * start. Holding the right button gives free look instead. freeView lets only one viewpoint be
 * entered before GoBack is called, and reaching finalPos shows the ending text and hides the back
 * button.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float movementSpeed = 1f;
    public float rotationSpeed = 1f;
    public Transform startPosition;
    public GameObject endingText;
    public GameObject backButton;
    public Transform finalPos;
    Transform currentTransform;
    GameObject currentPositionObject;

    bool freeView = true;

    // Use this for initialization
    void Start()
    {
        currentTransform = startPosition;
        transform.position = currentTransform.position;
        transform.rotation = currentTransform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        // check position clicks
        if (Input.GetMouseButtonDown(0))
        {
            CheckClicks();
        }

        if (Input.GetMouseButton(1))
            RotateCamera();

        // always move towards point
        transform.position = Vector3.Lerp(transform.position, currentTransform.position, movementSpeed * Time.deltaTime);
        // only rotate towards point if we are not controlling the camera 
        if (!Input.GetMouseButton(1) && currentTransform != startPosition) {
            // The start pose's rotation is never forced, so the free-look orientation the player
            // set at the start is kept.
            transform.rotation = Quaternion.Slerp(transform.rotation, currentTransform.rotation, rotationSpeed * Time.deltaTime);
        }
    }

    void CheckClicks()
    {
        // if no longer active in free view click does nothing
        if (!freeView)
            return;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            GameObject obj = hit.collider.gameObject;
            if (obj.tag == "MoveablePosition")
            {
                // The target is the clicked marker's "cameraPos" child, so every marker needs a
                // child with that exact name.
                currentTransform = obj.transform.Find("cameraPos").GetComponent<Transform>();
                currentPositionObject = obj;
                // The marker hides itself so it cannot be clicked again while the camera sits
                // there; GoBack reactivates it.
                currentPositionObject.SetActive(false);
                freeView = false;

                if (currentTransform == finalPos)
                {
                    endingText.SetActive(true);
                    backButton.SetActive(false);
                    // Slows the final approach, and the lowered speed is never restored.
                    movementSpeed = 0.1f;
                }
            }
        }
    }

    void RotateCamera()
    {
        Vector3 euler = transform.rotation.eulerAngles;
        euler += Vector3.up * Input.GetAxis("Mouse X") + Vector3.right * -Input.GetAxis("Mouse Y");
        euler.z = 0;
        // eulerAngles gives x in 0..360, and shifting by 180 puts level view at 180. A value over
        // 269 means looking down past 89 degrees: x=100 gives 280, so x is clamped to 89. A value
        // under 91 means looking up past 89 degrees: x=250 gives 70, so x is clamped to 271.
        float shiftedPitch = (euler.x + 180) % 360;
        if (shiftedPitch > 269)
            euler.x = 89;
        if (shiftedPitch < 91)
            euler.x = 271;
        transform.rotation = Quaternion.Euler(euler);
    }

    public void GoBack()
    {
        // Before any viewpoint has been entered, there is nothing to restore.
        if (currentPositionObject == null)
            return;

        currentTransform = startPosition;
        currentPositionObject.SetActive(true);

        freeView = true;
    }
}
