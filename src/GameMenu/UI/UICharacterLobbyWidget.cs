/*
 * Presents a lobby character by switching among skin models placed under a container. Awake sets
 * OnUpdate as the per-frame callback and indexes each child that has a LobbyCharacterView by its
 * SkinId, hiding children without one. Init then stores the unit config, sets the name and a fixed
 * rating, and activates the model for the config's skin. Select and Deselect play the show and
 * hide animations, using _isVisible to ignore repeated calls. Pressing the select button or
 * clicking the tap collider emits on the toggle stream, and clicks on the switch button are
 * exposed directly.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI.Components;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace GameMenu.UI {
  public class UICharacterLobbyWidget: ProfiledMonoBehaviour
  {
    [SerializeField] protected Animator Animator;
    [SerializeField] protected Transform CharacterModelsContainer;
    [SerializeField] protected LocalisedLabel CharacterNameLabel;
    [SerializeField] protected Text CharacterRatingLabel;
    [SerializeField] protected Button EquipButton;
    [SerializeField] protected Camera RaycastCamera;
    [SerializeField] protected Button SelectButton;
    [SerializeField] protected Button SwitchButton;
    [SerializeField] protected Collider TapSelectionCollider;

    [SerializeField] protected string HideAnimation = "hide";
    [SerializeField] protected string ShowAnimation = "show";
  
    public HumanUnitConfig Character { get; private set; }
    
    private readonly Subject<Unit> _toggleStream = new Subject<Unit>();

    private bool _isVisible;
    private LobbyCharacterView _selectedCharacter;
    /// <summary>
    /// Keyed by SkinId; if two children share a SkinId, the later child replaces the earlier one.
    /// </summary>
    private readonly Dictionary<string, LobbyCharacterView> _characterModels = new Dictionary<string, LobbyCharacterView>();

    protected void Awake() {
      Update = OnUpdate;
      ParseSkins();
    }

    protected override void Start() {
      base.Start();
      // Equip starts non-interactable, and no code here enables it.
      EquipButton.interactable = false;
      SelectButton.OnPointerClickAsObservable().ProfiledSubscribe(_ => _toggleStream.OnNext(Unit.Default), "UICharacterLobbyWidget.SelectButton.OnClick").AddTo(this);
    }

    public void Init(HumanUnitConfig character) {
      Character = character;
      
      CharacterNameLabel.SetText(character.Id);
      
      // The rating is always shown as 1 and is not read from the config.
      CharacterRatingLabel.text = "1";
      
      // Sound plays only when a model was already active, so the first Init activates silently.
      SelectSkinByName(character.SkinId, _selectedCharacter != null);
    }
    
    private void ParseSkins() {
      _characterModels.Clear();

      for (var i = 0; i < CharacterModelsContainer.childCount; ++i) {
        var modelTransform = CharacterModelsContainer.GetChild(i);
        var character = modelTransform.GetComponent<LobbyCharacterView>();
        if (character == null) {
          modelTransform.gameObject.SetActive(false);
          continue;
        }

        _characterModels[character.SkinId] = character;
        character.Deactivate();
      }
    }

    private void SelectSkinByName(string skinId, bool withSound) {
      // An unknown skin id logs a warning and keeps the current model.
      if (!_characterModels.ContainsKey(skinId)) {
        Debug.LogWarning($"UICharacterLobbyWidget > can't find model with skin id = '{skinId}'");
        return;
      }
      // Choosing the active skin again does nothing, so its activation does not replay.
      if (_selectedCharacter != null && _selectedCharacter.SkinId == skinId) {
        return;
      }
      if (_selectedCharacter != null) {
        _selectedCharacter.Deactivate();
      }

      _selectedCharacter = _characterModels[skinId];
      _selectedCharacter.Activate(withSound);
    }

    public void Select() {
      if (_isVisible) {
        return;
      }
      _isVisible = true;

      Animator.Play(ShowAnimation);
      
      // Showing the widget reactivates the current model with sound.
      if (_selectedCharacter != null) {
        _selectedCharacter.Activate(true);
      }
    }

    public void Deselect() {
      if (!_isVisible) {
        return;
      }
      _isVisible = false;

      Animator.Play(HideAnimation);
    }

    public IObservable<Unit> OnSwitchAsObservable() {
      return SwitchButton.OnClickAsObservable();
    }

    public IObservable<Unit> OnToggleAsObservable() {
      return _toggleStream.AsObservable();
    }

    private void OnUpdate() {
      if (Input.GetMouseButtonDown(0)) {
        var collider = RaycastCollider(Input.mousePosition);
        // Physics.Raycast returns only the nearest hit, so the tap counts only when
        // TapSelectionCollider is the first collider along the ray.
        if (collider != null && collider == TapSelectionCollider) {
          _toggleStream.OnNext(Unit.Default);

          if (_selectedCharacter != null) {
            _selectedCharacter.Activate(true);
          }
        }
      }
    }

    private Collider RaycastCollider(Vector2 screenPoint) {
      // Without a camera, tapping the model never registers, and only the select button toggles.
      if (RaycastCamera == null) {
        return null;
      }

      var ray = RaycastCamera.ScreenPointToRay(screenPoint);
      if (Physics.Raycast(ray, out var hit)) {
        return hit.collider;
      }

      return null;
    }

    /// <summary>
    /// Changes only whether the switch button can be clicked; OnSwitchAsObservable still passes on
    /// whatever clicks get through.
    /// </summary>
    public void CanSwitchCharacter(bool canSwitch) {
      SwitchButton.interactable = canSwitch;
    }
  }
}
