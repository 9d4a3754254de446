/*
 * When this object collides with one tagged "Unparent", its Rigidbody is removed two seconds
 * later.
 */
using UnityEngine;

public class UnParentTag : MonoBehaviour
{
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Unparent")
        {
            Destroy(GetComponent<Rigidbody>(), 2);
        }
    }
}
