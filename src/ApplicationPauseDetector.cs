/*
 * Turns application pause and resume notifications into business events. The constructor
 * subscribes to the UniRx pause stream and holds the subscription in a composite, and Dispose ends
 * it; reporting continues until Dispose is called.
 */
using Apocalypse.Reports;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;

/// <summary>
/// To check whether a application is paused
/// via Application.Pause
/// </summary>
public class ApplicationPauseDetector : System.IDisposable
{
    private readonly IBusinessEventReporter _businessEventReporter;
    
    private readonly CompositeDisposable _disposables;

    public ApplicationPauseDetector(IBusinessEventReporter businessEventReporter)
    {
        _businessEventReporter = businessEventReporter;
        _disposables = new CompositeDisposable();

        Observable
            .EveryApplicationPause()
            .Skip(1) // initial event
            .ProfiledSubscribe(
                OnApplicationPause,
                nameof(ApplicationPauseDetector) + "." + nameof(OnApplicationPause)
            )
            .AddTo(_disposables);
    }

    /// <summary>
    /// True reports a pause and false reports a return from pause, so each notification produces
    /// exactly one event.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            _businessEventReporter.ReportEvent("[System] Pause");
        }
        else
        {
            _businessEventReporter.ReportEvent("[System] Return from pause");
        }
    }

    /// <summary>
    /// Disposing the composite ends the pause subscription created in the constructor.
    /// </summary>
    public void Dispose()
    {
        _disposables.Dispose();
    }
}
