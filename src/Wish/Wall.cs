/*
 * Wall whose sprites show a wallpaper stored in a world progress int keyed by WallPaper, the
 * active scene index and wallIndex. Initialize applies the saved or default wallpaper. Interacting
 * while holding a different wallpaper item shows it and writes its id to that key. Every enabled
 * Wall listens for progress changes and repaints when its own key changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Serialization;

namespace Wish {
public class Wall : Entity, IInitializeOnSceneLoad, IInteractable {
	[SerializeField] private string wallIndex;
	[SerializeField] private bool setToPlayerWallpaper;
	[SerializeField] private List<SpriteRenderer> spriteRenderers;
	[SerializeField] private ItemData defaultWallpaper = null;
	
	/// <summary>
	/// Interaction is offered only when the held item resolves to WallpaperData.
	/// </summary>
	private bool CanInteract => Player.Instance && ItemDatabase.GetItemData<WallpaperData>(Player.Instance.CurrentItem) != null;

	private void OnEnable() {
		GameSave.onSetProgressIntWorld += OnSetProgressIntWorld;
	}

	private void OnDisable() {
		GameSave.onSetProgressIntWorld -= OnSetProgressIntWorld;
	}

	private void OnSetProgressIntWorld(string progress, int value) {
		// Repaints without saving when this wall's key changes, for instance because another wall
		// with the same index saved it.
		if (progress.Equals($"WallPaper{ScenePortalManager.ActiveSceneIndex}{wallIndex}")) SetWallPaper(value, false);
	}

	public void Initialize() {
		// Walls without setToPlayerWallpaper keep their authored sprites on load.
		if (!setToPlayerWallpaper) return;

		if (GameSave.Instance.TryGetProgressIntWorld($"WallPaper{ScenePortalManager.ActiveSceneIndex}{wallIndex}", out int savedWallpaper))
			SetWallPaper(savedWallpaper, false);
		else
			SetWallPaper(defaultWallpaper ? defaultWallpaper.id : 9600, false);
	}

	public int Order => 51;
	
	public void Interact(int interactType) {
		if (!CanInteract) return;
		
		SwapWallpapers();
	}

	void SwapWallpapers() {
		int playerItemID = Player.Instance.Item;
		
		int savedWallpaper;
		// Resolves the current wallpaper the same way Initialize does. Using the wallpaper already
		// on the wall returns without saving.
		int wallID = GameSave.Instance.TryGetProgressIntWorld($"WallPaper{ScenePortalManager.ActiveSceneIndex}{wallIndex}", out savedWallpaper) ? savedWallpaper : defaultWallpaper ? defaultWallpaper.id : 9600;
		
		if (playerItemID == wallID) return;
		
		// Passing true writes the held item's id to the world save after repainting.
		SetWallPaper(playerItemID, true);
	}

	public void EndInteract(int interactType) { }

	public void Target() {} public void UnTarget() {}
	
	/// <summary>
	/// Places the prompt one unit right of the player's graphics, shifted up and back by 1/SQRT_TWO
	/// along the tilted axis.
	/// </summary>
	public InteractionInfo InteractionPoint => new InteractionInfo() {
		transform = transform,
		interactionPoint = Player.Instance.Graphics.transform.position + new Vector3(1, -0.005f, -0.005f) + new Vector3(0, 1f / Constants.SQRT_TWO, -1f / Constants.SQRT_TWO),
		interactionText = new List<string>() { "Set Wallpaper" },
		canInteract = CanInteract
	};
	
	public virtual float Height(Vector3Int pos) {
		// Converts sub-tile y to tiles, subtracts the wall's y divided by SQRT_TWO, then divides
		// by SQRT_TWO. For example, pos.y 12 with the wall at y 0 gives 2/1.414, about 1.41.
		return (pos.y / 6f - transform.position.y / Constants.SQRT_TWO) / Constants.SQRT_TWO;
	}
	
	public void SetWallPaper(int wallpaperID, bool setProgress) {
		WallpaperData wallpaperData = ItemDatabase.GetItemData<WallpaperData>(wallpaperID);
		// If the id does not give wallpaper data, nothing is drawn or saved.
		if (wallpaperData) {
			SetWallPaper(wallpaperData.wallpaper);
			if (setProgress) GameSave.Instance.SetProgressIntWorld($"WallPaper{ScenePortalManager.ActiveSceneIndex}{wallIndex}", wallpaperID);
		}
	}
	
	public void SetWallPaper(WallpaperData wallpaperData) {
		SetWallPaper(wallpaperData.wallpaper);
	}
	
	public void SetWallPaper(Sprite wallpaperSprite) {
		// Applies the same sprite to every listed renderer.
		foreach (SpriteRenderer spriteRenderer in spriteRenderers) spriteRenderer.sprite = wallpaperSprite;
	}	
}
}
