/*
 * Configures and lays out a debug log panel from inspector settings. Awake copies the serialized
 * colour, alpha, FPS and hide flags into the assigned panel before any Start runs. Start then
 * finds the panel's child transforms by name, re-anchors and aligns them, re-enables default log
 * capture, optionally writes test messages, and hides the panel root. The root is kept in a static
 * field, so the static show method only works once SetupLayout has run and drives whichever
 * instance set it last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using UniRx;
using UniRx.Triggers;
using Apocalypse;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;

public class LogPanelViewAdapter : ProfiledMonoBehaviour {
	[SerializeField]
	DebugPanel _debugPanel;

	[SerializeField]
	Color _backgroundColor = new Color (0,0,0,0);

	[SerializeField]
	float _lockAlphaMultiplier = 1.0f;

	[SerializeField]
	bool _showFps = false;

	[SerializeField]
	bool _hideOnAwake = true;

	bool _debugOutput = false;

	Transform _categories;
	LayoutGroup _categoriesLayout;

	Transform _logRecords;
	LayoutGroup _logRecordLayout;

	Transform _buttons;
	Transform _panel;

	static Transform _root;

	/// <summary>
	/// True whenever the main viewport's uiLock flag is false.
	/// </summary>
	public bool IsDebugOpen {
		get {
			return !DebugPanelViewport.main.uiLock;
		}
	}

	void Awake(){
		_debugPanel.hideOnAwake = _hideOnAwake;

		_debugPanel.showFPS = _showFps;
		_debugPanel.bgColor = _backgroundColor;
		_debugPanel.lockAlphaMultiplier = _lockAlphaMultiplier;
		_debugPanel.ignoreDefLogByDefault = true;
	}

	protected override void Start () {
		base.Start ();

		SetupLayout ();

		DebugPanel.main.ignoreDefLog = false;

		// Never true unless the field is changed in code, since it is not serialized; writes 40
		// player messages plus mixed warnings and errors.
		if (_debugOutput) {
			for (int x = 0; x < 40; ++x) {
				GameLog.Write (GameLog.Category.Player, $"Test message {x}");
			}

			Debug.LogWarning ("Test message 1");
			GameLog.Warning ("Test message 2");
			GameLog.Warning ("Test message 3");
			Debug.LogWarning ("Test message 4");

			Debug.LogError ("Test message 1");
			GameLog.Error ("Test message 2");
			GameLog.Error ("Test message 3");
			Debug.LogError ("Test message 4");
			Debug.LogError ("Test message 5");
		}

		ShowDebugLogButton (false);
	}

	void SetupLayout() {
		_root = transform.FindChild ("ViewportDebugPanel");
		_panel = _root.FindChild ("Panel");
		_categories = _panel.FindChild ("Categories");
		_logRecords = _panel.FindChild ("Fields");
		_buttons = _root.FindChild ("Controls");

		// Shifts the controls to (0, -100) relative to their anchor.
		_buttons.GetComponent<RectTransform> ().anchoredPosition = Vector2.down * 100;

		var showButton = _buttons.GetComponentsInChildren<Button> ().First ();

		showButton.GetComponentInChildren<Text> ().text = "Debug\nLog";

		//ignoreDefLogButton
		var ignoreDefLogButton = _buttons.FindChild ("IgnoreDefLog").gameObject;
		// Each time the button becomes active it is switched off again, so it stays hidden; the
		// subscription is disposed with this component.
		ignoreDefLogButton.OnEnableAsObservable ()
			.Where (x => ignoreDefLogButton.activeSelf)
			.ProfiledSubscribe (_ => {
				ignoreDefLogButton.SetActive (false);
			}, "LogPanelViewAdapter.ignoreDefLogButton")
			.AddTo (this);

		var panelRect = _panel.GetComponent<RectTransform> ();
		// Pins the panel to the bottom edge and stretches it across the full width.
		panelRect.pivot = Vector2.zero;
		panelRect.anchorMin = Vector2.zero;
		panelRect.anchorMax = new Vector2 (1.0f, 0);

		var panelCullingArea = _panel.GetComponent<LayoutGroup> ();
		// Copies the right padding to the left so horizontal padding is symmetric.
		panelCullingArea.padding.left = panelCullingArea.padding.right;

		_categoriesLayout = _categories.GetComponent<LayoutGroup> ();
		_categoriesLayout.childAlignment = TextAnchor.MiddleCenter;

		_logRecordLayout = _logRecords.GetComponent<LayoutGroup> ();
		_logRecordLayout.childAlignment = TextAnchor.LowerCenter;

		_logRecords.SetAsFirstSibling ();
	}

	/// <summary>
	/// Throws if called before SetupLayout has assigned the static root.
	/// </summary>
	public static void ShowDebugLogButton(bool isToActivate){
		_root.gameObject.SetActive(isToActivate);
	}
}
