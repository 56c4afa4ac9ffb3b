/*
 * Base for UI windows. TempShow stores an optional go-back action, wires and shows the go-back
 * button only when such an action is given, and passes the data to the typed Show. GoBack destroys
 * the window and then runs that action.
 */
using System;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIWindowView : ProfiledMonoBehaviour
{
	public abstract void TempShow<T>(T windowData, Action onGoBackAction);

	protected internal void Close()
	{
		Destroy(gameObject);
	}
}

public abstract class UIWindowView<T> : UIWindowView where T : class
{
	[SerializeField] protected Button _goBackButton;
	protected Action _onGoBackAction;

	public sealed override void TempShow<TData>(TData windowData, Action onGoBackAction)
	{
		_onGoBackAction = onGoBackAction;
		
		var hasGoBackAction = onGoBackAction != null;
		
		if (hasGoBackAction)
		{
			_goBackButton.SubscribeOnClick(GoBack).AddTo(this);
		}

		if (_goBackButton != null)
		{
			_goBackButton.gameObject.SetActive(hasGoBackAction);
		}

		// The cast uses as, so data of any other type reaches Show as null.
		var data = windowData as T;
		
		Show(data);
	}

	protected internal virtual void GoBack()
	{
		Close();
		
		if (_onGoBackAction != null)
		{
			_onGoBackAction();
		}
	}

	public abstract void Show(T data);
}
