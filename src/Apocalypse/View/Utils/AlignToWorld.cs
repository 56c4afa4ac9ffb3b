/*
 * Each late update overwrites the object's world rotation with the fixed Euler angles
 * GlobalRotation and its world Y with GlobalY, keeping X and Z, so parent motion cannot tilt or
 * lift it.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Utils
{
    public class AlignToWorld : ProfiledMonoBehaviour
    {
        [SerializeField] protected Vector3 GlobalRotation;
        [SerializeField] protected float GlobalY;

        private void Awake()
        {
            LateUpdate = OnLateUpdate;
        }

        protected void OnLateUpdate()
        {
            
            transform.rotation = Quaternion.Euler(GlobalRotation);
            transform.position = new Vector3(transform.position.x, GlobalY, transform.position.z);
        }
    }
}
