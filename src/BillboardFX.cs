/*
 * Each frame, after all Update calls, moves the object onto the line from its parent toward the
 * main camera.
 */
using UnityEngine;

public class BillboardFX : MonoBehaviour {
    public float distance = 1.0f;
    private void LateUpdate() {
        if (Camera.main == null)
            return;
        
        // The direction is normalized, so the object sits exactly distance units from the parent
        // whatever the camera distance.
        transform.position =
            transform.parent.position
            + (Camera.main.transform.position - transform.parent.position).normalized * distance;
    }

    public void OnDrawGizmosSelected() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(transform.position, transform.parent.position);
        Gizmos.color = Color.white;
    }
}
