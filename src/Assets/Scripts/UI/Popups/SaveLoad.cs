/*
 * Builds a popup that lists save files newest first and either saves the current game or loads
 * one, depending on the operation passed in. InitializeGameObject makes one SaveSlot per file,
 * plus an editable new-save slot in save mode. Each slot's callback records the choice in
 * _selectedSaveId and _selectedSlot, which SelectCurrentSlot uses to enable buttons and swap the
 * preview. Save, load and delete act on that choice; save and delete close the popup a frame
 * later, and delete also opens a fresh popup so the list is rebuilt. PreviewImageUtils sizes the
 * preview and frees old textures when asked.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using TMPro;
using Game.Services;
using Game.Services.Filesystem;
using Game.Services.Input;
using Game.Systems.Events;
using Game.Util;

namespace Game.UI.Popups
{
	public class SaveLoadPopup : BasePopup, IKeyboardHandler
	{
		private BasicKeyboardHandler _keyhandler;
		private LoadSaveOperation _operation;
		/// <summary>
		/// Id of the chosen existing save; null before any click or while the new-save slot is
		/// chosen, which SelectCurrentSlot and GetSelectedSaveId treat as a new save.
		/// </summary>
		private string _selectedSaveId;
		private SaveSlot _selectedSlot;
		private Button _saveLoadButton;
		private Button _deleteButton;
		private RectTransform _previewMask;
		private RawImage _previewImage;
		private Toggle _uploadToggle;
		/// <summary>
		/// Screenshot of the running game, made only in save mode; the popup owns it and destroys
		/// it in ReleaseGameObject, so preview swaps must not destroy it.
		/// </summary>
		private Texture2D _gameBeingSavedScreenie;

		public SaveLoadPopup(LoadSaveOperation operation) : base()
		{
			_operation = operation;
		}

		protected override bool _showUnderAnother => true;

		public KeyboardHandler GetKeyHandler()
		{
			return _keyhandler;
		}

		public bool IsSaveOperation => _operation == LoadSaveOperation.Save;

		protected override GameObject CreateAndAttachGameObject()
		{
			return UIUtil.MakeUIPrefab(UIPrefab.LoadSave, UIUtil.FindCanvas());
		}

		protected override void InitializeGameObject()
		{
            UIUtil.GetTextMesh(_go, "Panel/Title").text = Loc.Get(IsSaveOperation ? "saveload.title.save" : "saveload.title.load");
            UIUtil.GetButton(_go, "Panel/Close Button").onClick.AddListener(Game.serv.dialogs.RemoveTopPopup);
			UIUtil.GetButton(_go, "Panel/Buttons/Back Button").onClick.AddListener(Game.serv.dialogs.RemoveTopPopup);
            UIUtil.GetTextMesh(_go, "Panel/Buttons/Back Button/Text").text = Loc.Get("button.back");

            _deleteButton = UIUtil.GetButton(_go, "Panel/Buttons/Delete Button");
            _deleteButton.interactable = false;
            _deleteButton.onClick.AddListener(OnDelete);
            UIUtil.GetButtonTextMesh(_deleteButton).text = Loc.Get("button.delete");

            _saveLoadButton = UIUtil.GetButton(_go, "Panel/Buttons/Load Save Button");
            _saveLoadButton.interactable = false;
            
            if (_operation == LoadSaveOperation.Load)
			{
                UIUtil.GetButtonText(_saveLoadButton).text = Loc.Get("button.load");
				_saveLoadButton.onClick.AddListener(OnLoad);
			}
			else
			{
                UIUtil.GetButtonText(_saveLoadButton).text = Loc.Get("button.save");
				_saveLoadButton.onClick.AddListener(OnSave);
			}

			_previewMask = UIUtil.GetUIComp<RectTransform>(_go, "Panel/Preview Window");
			_previewImage = UIUtil.GetUIComp<RawImage>(_go, "Panel/Preview Window/Image");
			PreviewImageUtils.HidePreview(_previewImage, false);
			UIUtil.GetTextMesh(_go, "Panel/Preview Window/Legend/Text").text = Loc.Get("saveload.preview.legend");
			UIUtil.GetChild(_go, "Panel/Preview Window/Legend").SetActive(false);

			_uploadToggle = UIUtil.GetUIComp<Toggle>(_go, "Panel/Upload Toggle");
			UIUtil.GetTextMesh(_go, "Panel/Upload Toggle/Label").text = Loc.Get("saveload.upload.toggle");
			_uploadToggle.gameObject.SetActive(false);

			UIUtil.SetScrollRectElasticity(_go, "Panel/Body");

			var saveListElement = UIUtil.GetUIComp<RectTransform>(_go, "Panel/Body/Saves List");
			// Sorted by LastWriteTime descending, so the most recently written save is listed
			// first.
			FileInfo[] saveFiles = Game.serv.saveload.GetSaveFiles().OrderByDescending(file => file.LastWriteTime).ToArray();

			if (IsSaveOperation)
			{
                // The new-save slot is made before any file slot, and the screenshot is taken once
                // here, so every preview and save in this popup uses the same image.
                AddNewSaveSlot(_saveLoadButton, saveListElement);

                //Load screenshot from most recently taken image by the camera service
				_gameBeingSavedScreenie = new Texture2D(0, 0);
				// LoadImage replaces the 0x0 starting size with the size of the decoded image,
				// which was requested at 400 by 400.
				_gameBeingSavedScreenie.LoadImage(Game.serv.camera.TakeScreenshotForSavefile(400, 400));
			}

			foreach(var file in saveFiles)
			{
				GameObject newSaveSlotObj = UIUtil.MakeUIPrefab(UIPrefab.SaveSlot, saveListElement.gameObject);
				SaveSlot slotComponent = newSaveSlotObj.GetComponent<SaveSlot>();
				slotComponent.saveId = Path.GetFileNameWithoutExtension(file.Name);
				// The lambda captures this iteration's slotComponent, so each slot records itself
				// when clicked, and the previous slot is restored before the new one becomes
				// current.
				slotComponent.OnSelectCallback = (saveId) =>
				{
					DeselectCurrentSlot();

					_selectedSaveId = saveId;
					_selectedSlot = slotComponent;

					SelectCurrentSlot();
				};

				TextMeshProUGUI text = UIUtil.GetTextMesh(newSaveSlotObj, "Text");
				// The label has two lines: the file name without its extension, then its last
				// write time.
				text.text = $"{Path.GetFileNameWithoutExtension(file.Name)}\n{file.LastWriteTime}";
			}
		}

		public override void OnActivated()
		{
			base.OnActivated();

			List <KeyInput> keys = new List<KeyInput> {
					new KeyInput(KeyCode.Escape, () => { Game.serv.dialogs.RemoveTopPopup(); }, KeyInput.PressType.Pressed)
			};

			_keyhandler = new BasicKeyboardHandler(KeyboardHandler.Priority.HighestModalDialog, keys, KeyboardHandler.Fallthrough.Never);
			// The keyboard service reaches _keyhandler through GetKeyHandler, so the handler must
			// exist before this push.
			Game.serv.keyboard.PushHandler(this);
		}

		public override void OnDeactivated()
		{
			// The popup leaves the keyboard service before its handler is reset and set to null,
			// so GetKeyHandler is not left returning null while the popup is still registered.
			Game.serv.keyboard.RemoveHandler(this);
			_keyhandler.Reset();
			_keyhandler = null;
			base.OnDeactivated();
		}
		
		protected override void ReleaseGameObject()
		{
			// Frees a loaded save screenshot still shown in the preview, but not the game
			// screenshot, which is destroyed just below.
			PreviewImageUtils.HidePreview(_previewImage, _previewImage.texture != _gameBeingSavedScreenie);
			if (_gameBeingSavedScreenie != null)
			{
				Texture2D.Destroy(_gameBeingSavedScreenie);
				_gameBeingSavedScreenie = null;
			}
		}

		private void AddNewSaveSlot(Button saveLoad, RectTransform savesList)
		{
			GameObject newGameSlot = UIUtil.MakeUIPrefab(UIPrefab.NewSaveSlot, savesList.gameObject);

            // The name field of a new save starts as the scenario's bldgname.
            string savename = Game.ctx.scenario.bldgname;

            UIUtil.GetTextMesh(newGameSlot, "Title").text = Loc.Get("saveload.savetitle");
            UIUtil.GetChild(newGameSlot, "Text/InputField").GetComponent<InputField>().text = savename;

            SaveSlot rootSaveSlot = newGameSlot.GetComponent<SaveSlot>();
			SaveSlot saveSlot = UIUtil.GetUIComp<SaveSlot>(newGameSlot, "Text/InputField");
			// A click on the slot's root or on its input field runs this same callback. Both mark
			// a new save by clearing _selectedSaveId and point _selectedSlot at the root, so
			// GetSelectedSaveId can find the InputField below it.
			Action<string> onSlotSelected = (selectedSave) =>
			{
				DeselectCurrentSlot();

				_selectedSaveId = null;
				_selectedSlot = rootSaveSlot;

				SelectCurrentSlot();
			};

			rootSaveSlot.OnSelectCallback = onSlotSelected;
			saveSlot.OnSelectCallback = onSlotSelected;
		}

		private string GetSelectedSaveId()
		{
			if (_selectedSaveId != null) {
				return _selectedSaveId;
			}

			string saveName = _selectedSlot.GetComponentInChildren<InputField>().text;
			// Null or empty text falls back to the localized placeholder, so saving with an empty
			// name writes under that placeholder.
			return (saveName != null && saveName != string.Empty) ? saveName : Loc.Get("saveload.placeholder");
		}

		private void OnDelete()
		{
			OkCancelPopup.Show(
				Loc.Get("saveload.delete", "name", _selectedSaveId),
				() => {

					// Deletion happens only after the player confirms; the null cancel action
					// leaves everything as it was.
					Game.serv.saveload.DeleteGame(_selectedSaveId);

					// Reopen the popup on the next frame to refresh the list
					var op = this._operation;
					TimerUtil.RunNextFrame(()=>
					{
						// Removing this popup and adding a new one runs InitializeGameObject
						// again, which lists the files without the deleted one.
						Game.serv.dialogs.RemovePopup(this);
						Game.serv.dialogs.AddPopup(new SaveLoadPopup(op));
					});

				},
				null
			);
		}

		private void OnSave()
		{
			var id = GetSelectedSaveId();
			// An existing id asks for confirmation first; cancelling does nothing and leaves the
			// popup open.
			if (Game.serv.saveload.GameExists(id))
			{
				OkCancelPopup.Show(
					Loc.Get("saveload.overwrite"),
					() =>
					{
						ReallySave(id);
					},
					null
				);
			}
			else
			{
				ReallySave(id);
			}
		}

		private void ReallySave(string id)
		{
			SaveFile file = Game.ctx.CreateSaveFile(id);
			// The screenshot taken when the popup opened is encoded to PNG and stored with the
			// save.
			byte[] screenshotPng = _gameBeingSavedScreenie.EncodeToPNG();
			Game.serv.saveload.SaveGame(file, screenshotPng);

			// The popup is removed on the next frame rather than inside the button's click
			// handler.
			TimerUtil.RunNextFrame(() => { Game.serv.dialogs.RemovePopup(this); });
		}

		private void OnLoad()
		{
			// The load button only becomes interactable after a file slot is clicked, and load
			// mode has no new-save slot, so _selectedSaveId names a file here.
			Game.serv.dialogs.RemoveTopPopup();
			Game.serv.screens.Push(new Screens.GSLoadGame(_selectedSaveId));
		}

		private void DeselectCurrentSlot()
		{
			// Unity's bool test on the slot is false for null or destroyed; before the first click
			// there is nothing to restore.
			if (!_selectedSlot) {
				return;
			}

			_selectedSlot.baseImage.color = _selectedSlot.selectable.colors.normalColor;
		}

		private void SelectCurrentSlot()
		{
			_saveLoadButton.interactable = true;
			// Delete is enabled only for an existing file, not for the new-save slot.
			_deleteButton.interactable = _selectedSaveId != null;

			bool isFromLoad = _selectedSaveId != null;
			// A screenshot loaded from a file can be null, and then the preview stays hidden.
			Texture2D preview = isFromLoad ? Game.serv.saveload.LoadScreenshot(_selectedSaveId) : _gameBeingSavedScreenie;
			// A loaded screenshot is ours to free; the one of the game being saved is kept for the save
			PreviewImageUtils.HidePreview(_previewImage, _previewImage.texture != _gameBeingSavedScreenie);
			if (preview != null) {
				PreviewImageUtils.ShowPreview(preview, _previewImage, _previewMask);
			}
		}
	}

	public static class PreviewImageUtils
	{
		public static void HidePreview(RawImage preview, bool deleteOldTexture)
		{
			Texture oldTexture = preview.texture;
			// A fully transparent color hides the image without turning the object off.
			preview.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			preview.texture = null; // Need to remove because unity doesn't discard texture handles
			if (deleteOldTexture && oldTexture != null) {
				Texture.Destroy(oldTexture);
			}
		}

		public static void ShowPreview(Texture2D texture, RawImage preview, RectTransform mask)
		{
			// Fill the preview area while preserving the aspect (no distortion)
			// Note: Textures are powers of two, images are NOT

			preview.color = Color.white;
			preview.texture = texture;

			float fTexWidth = texture.width;
			float fTexHeight = texture.height;
			float fWidthScale  = mask.rect.width  / fTexWidth;
			float fHeightScale = mask.rect.height / fTexHeight;
			// The larger scale is used, so the image covers the whole mask. For example, a 200x100
			// mask and a 400x400 texture give scales 0.5 and 0.25, so the image is sized 200x200
			// and its extra height overflows the mask.
			float fFinalScale = fWidthScale > fHeightScale ? fWidthScale : fHeightScale;
			RectTransform tf = preview.GetComponent<RectTransform>();
			tf.sizeDelta = new Vector2(fTexWidth * fFinalScale, fTexHeight * fFinalScale);
		}
	}
}
