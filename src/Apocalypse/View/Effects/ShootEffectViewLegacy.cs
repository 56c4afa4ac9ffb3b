/*
 * Legacy shot effect that tries three ways in turn. It first uses a LineRenderer streak that moves
 * from attacker to target at _speed; failing that, it plays a particle burst aimed at the target;
 * otherwise it destroys itself after 0.1 seconds. The line version moves a segment of up to
 * _length each frame and destroys the object once the distance travelled reaches the distance from
 * attacker to target. The particle version lives for the system's duration plus 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.View.Effects
{
    public class ShootEffectViewLegacy : EffectViewLegacy
    {
        [SerializeField]
        private float _length;
        [SerializeField]
        private float _speed;
        [SerializeField]
        private float _effectHeight = 0.15f;

        private Vector3 _direction;
        private Vector3 _endPos;
        private LineRenderer _line;
        private Vector3 _pos;
        private Vector3 _startPos;
        
        public void Init(Vector3 attacker, Vector3 target, float? speed = null) {
            transform.position = attacker;
            // A null speed keeps the serialized value.
            _speed = speed ?? _speed;
            
            if (InitLineRenderer(attacker, target))
            {
                return;
            }
            
            if (InitParticleSystem(attacker, target))
            {
                return;
            }
            
            Destroy(gameObject, 0.1f);
        }

        private bool InitParticleSystem(Vector3 attacker, Vector3 target)
        {
            var ps = GetComponentInChildren<ParticleSystem>(false);
            if (ps == null)
            {
                return false;
            }

            // Flattening the target to the attacker's height keeps the rotation of the burst
            // horizontal; a zero-length direction leaves the rotation unchanged.
            target.y = attacker.y;
            _direction = target - attacker;
            if (_direction.magnitude > 0)
            {
                transform.rotation = Quaternion.LookRotation(_direction.normalized, Vector3.up);
            }
            
            ps.Play(true);

            Destroy(gameObject, ps.main.duration + 0.1f);
            
            return true;
        }

        private bool InitLineRenderer(Vector3 attacker, Vector3 target)
        {
            _line = GetComponent<LineRenderer>();
            if (_line == null)
            {
                return false;
            }

            _direction = target - attacker;
            // Line points are offsets from the attacker, where the transform was placed, raised by
            // _effectHeight.
            _startPos = new Vector3(0f, _effectHeight, 0f);
            _endPos = new Vector3(target.x - attacker.x, _effectHeight, target.z - attacker.z);
            _pos = _startPos;

            Update = OnUpdateLine;
            return true;
        }

        private void OnUpdateLine()
        {
            var distance = _speed * Time.deltaTime;
            _pos += distance * _direction.normalized;

            // For example, attacker (0,0,0), target (10,0,0), speed 20 and 0.05 s frames move the
            // streak 1 unit per frame, so the object is destroyed on the tenth frame; before that,
            // each segment runs from _pos for the smaller of _length and the distance left to the
            // end.
            if ((_pos - _startPos).magnitude >= _direction.magnitude)
            {
                Destroy(gameObject);
            }
            else
            {
                var bulletEndPos = _pos +
                                   Mathf.Min(_length, (_endPos - _pos).magnitude) * _direction.normalized;
                _line.SetPositions(new[] {_pos, bulletEndPos});
            }
        }
    }
}
