/*
 * Places the wave alert on the edge of the canvas in the direction of a newly spawned enemy wave.
 * The wave's world position becomes a screen offset from the center. That offset is then scaled
 * until it meets a rectangle inset by half the alert's size, so the alert lands on that edge and
 * stays fully inside the canvas.
 */
using Apocalypse.Model;
using Apocalypse.Signals;
using Apocalypse.View.Effects;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.UI
{
    public class AlertHandler
    {
        private readonly MobAlertView _mobAlert;
        private readonly CameraController _camera;
        private readonly RectTransform _canvasRectTransform;
        private readonly RectTransform _mobAlertRectTransform;

        [Inject]
        public AlertHandler(MobAlertView mobAlert, EnemyWaveSpawnedSignal enemyWaveSpawnedSignal, CameraController camera, Canvas canvas)
        {
            _mobAlert = mobAlert;
            _camera = camera;
            _canvasRectTransform = canvas.GetComponent<RectTransform>();
            _mobAlertRectTransform = _mobAlert.GetComponent<RectTransform>();

            // Removing before adding keeps this instance subscribed only once.
            enemyWaveSpawnedSignal.Event -= AlarmOnEnemyWaveSpawned;
            enemyWaveSpawnedSignal.Event += AlarmOnEnemyWaveSpawned;
        }

        private void AlarmOnEnemyWaveSpawned(EnemyWave wave, WorldPosition worldPosition)
        {
            var alertPos = GetAlertPosition(worldPosition);

            // Switching the object off and on re-runs its enable logic even when the alert is
            // already visible.
            _mobAlert.gameObject.SetActive(false);
            _mobAlertRectTransform.anchoredPosition = alertPos;
            _mobAlert.gameObject.SetActive(true);
        }

        private Vector2 GetAlertPosition(WorldPosition worldPosition)
        {
            Vector2 screenCenterPos = RectTransformUtility.WorldToScreenPoint(_camera.Camera, worldPosition.ToVector3()) - new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

            Rect canvasRect = _canvasRectTransform.rect;
            Rect alertRect = _mobAlertRectTransform.rect;

            Vector2 alertOffset = new Vector2(alertRect.width * 0.5f, alertRect.height * 0.5f);

            Rect boundsRect = new Rect(
                canvasRect.position + alertOffset,
                canvasRect.size - alertRect.size
            );

            Vector2 result = GetPointOnRectBound(boundsRect, screenCenterPos);

            return result;
        }

        private static Vector2 GetPointOnRectBound(Rect rect, Vector2 ray)
        {
            float aspect = rect.height / rect.width;

            Vector2 aspectedRay = new Vector2(ray.x * aspect, ray.y);

            float multiplier;

            // Comparing |x|/width with |y|/height picks the side the ray leaves through. For an
            // 800x400 rect and ray (100, 300), 50 < 300 picks top or bottom, the multiplier is
            // 400/300*0.5, and the result is (66.7, 200).
            if (Mathf.Abs(aspectedRay.x) > Mathf.Abs(aspectedRay.y))
            {
                multiplier = rect.width / Mathf.Abs(ray.x) * 0.5f;
            }
            else
            {
                // A zero ray reaches this branch and divides by zero, which gives NaN coordinates.
                multiplier = rect.height / Mathf.Abs(ray.y) * 0.5f;
            }

            var resultX = ray.x * multiplier;
            var resultY = ray.y * multiplier;
            
            return new Vector2(resultX, resultY);
        }
    }
}
