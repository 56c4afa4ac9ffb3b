/*
 * Makes a notification button blink by blending its image from its starting color toward a
 * highlight color. The blink runs either as a repeating ramp or as a ramp up and back down. A
 * signal shows or hides the whole button, and a click fires the notification trigger.
 */
using Apocalypse.GameMenu.Service;
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class UINotificationButton : ProfiledMonoBehaviour
{
    [SerializeField]
    Image _image;

    [SerializeField]
    float _blinkSpeed = 1.0f;

    [SerializeField]
    bool _isFadeBack = false;

    [SerializeField]
    Color _startColor;

    [SerializeField]
    Color _updateColor;

    OnClickNotificationSignal.Trigger _onClickNotificationTrigger;

    ShowHideNotificationIndicatorSignal _notificationSignal;
    float _startTime = 0;

    public void Awake()
    {
        // Replaces any serialized start color with the image's current color, so the blink starts
        // from how the image looks.
        _startColor = _image.color;
        Update = OnUpdate;
    }

    public void OnEnable()
    {
        // Restarts the blink cycle each time the button is shown again.
        _startTime = Time.time;
    }

    public void OnUpdate()
    {
        float percents = (Time.time - _startTime) * _blinkSpeed;

        if (_isFadeBack == false)
        {
            // Without fade back the blend runs 0 to 1 and then jumps back to 0.
            percents %= 1f;
        }
        else
        {
            // With fade back it rises and falls; e.g. speed 1 after 1.4 s gives 1.4, mirrored to
            // 0.6.
            percents %= 2f;
            if (percents > 1f)
                percents = 2f - percents;
        }

        _image.color = Color.LerpUnclamped(_startColor, _updateColor, percents);
    }

    [Inject]
    void Construct(OnClickNotificationSignal.Trigger onClickAlertTrigger, 
        ShowHideNotificationIndicatorSignal notificationSignal)
    {
        _onClickNotificationTrigger = onClickAlertTrigger;
        _notificationSignal = notificationSignal;

        notificationSignal.Event += OnShowNotificationSignal;
    }

    protected override void OnDestroy()
    {
        // The null check covers an object destroyed before Construct has stored the signal.
        if (_notificationSignal != null)
        {
            _notificationSignal.Event -= OnShowNotificationSignal;
        }
        base.OnDestroy();
    }

    void OnShowNotificationSignal(ShowHideNotificationIndicatorSignal.Data data)
    {
        gameObject.SetActive(data.IsToShow);
    }

    public void OnClick()
    {
        _onClickNotificationTrigger.Fire();
    }
}
