/*
 * On its first LateUpdate, makes the scene at load index 1 the active scene and then disables
 * itself, so this happens only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

namespace Wish {
public class GameLoader : MonoBehaviour {
	private bool _loadedGame;
	
	private void LateUpdate() {
		if (!_loadedGame) {
			SceneManager.SetActiveScene(SceneManager.GetSceneAt(1));
			_loadedGame = true;
			enabled = false;
		}
	}
}
}
