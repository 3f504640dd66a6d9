/*
 * Plays a scripted cutscene in which a pod, a dog and a third NPC walk a set of waypoints while a
 * cinematic camera runs. Start records where the placed actors stand and hides them. SceneRoutine
 * fades the screen, positions the camera, spawns temporary NPCs, sets each actor's path and waits
 * for Continue before fading again and calling Complete. Complete hides every actor, destroys the
 * temporary NPCs and hands the camera and UI back to the player.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using DG.Tweening;
using QFSW.QC;

namespace Wish {
	public class TopiPodCutscene : Cutscene {

		[SerializeField] private CinematicCamera cinCamera;
		[SerializeField] private List<PathDescription> _paths;

		[SerializeField] private GameObject _podAndDog;
		[SerializeField] private AnimationClip _podAndDogAnimation;
		[SerializeField] private AI _dog;
		[SerializeField] private NPCAI _pod;
		[SerializeField] private NPCAI _topee;
		
		/// <summary>
		/// Captured in Start so SceneRoutine can reset the actors to these spots after the pod and
		/// Topi references are replaced by spawned NPCs.
		/// </summary>
		private Vector3 _dogStartPos;
		private Vector3 _podStartPos;
		private Vector3 _topeeStartPos;

		private void Start()
		{
			_podStartPos = _pod.transform.position;
			_dogStartPos = _dog.transform.position;
			_topeeStartPos = _topee.transform.position;
			_podAndDog.SetActive(false);
			_dog.gameObject.SetActive(false);
			_pod.gameObject.SetActive(false);
			_topee.gameObject.SetActive(false);
		
		}

		public override void Complete()
		{
			base.Complete();

			cinCamera.gameObject.SetActive(false);
			Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 0f);
			
			_podAndDog.SetActive(false);
			_dog.gameObject.SetActive(false);
			_pod.gameObject.SetActive(false);
			_topee.gameObject.SetActive(false);

			NPCManager.Instance.DestroyTemporaryNPC (_pod);
			NPCManager.Instance.DestroyTemporaryNPC (_topee);
			UIHandler.Instance.ShowAllUI (false);
		}

		protected override IEnumerator SceneRoutine() {
			SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut (Color.black, 60, Continue, null);
			yield return WaitForContinue();
			// Starting the first camera spot at the player's camera position makes the cinematic
			// begin from the current view.
			cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
			cinCamera.cameraSpots[0].zoom = 7.5f;
			cinCamera.gameObject.SetActive(true);
			cinCamera.CameraRoutine(Continue);
			

			// Overwrites the serialized references with temporary NPCs spawned at the placed
			// positions, which Complete later destroys.
			_pod = NPCManager.Instance.InstantiateTemporaryNPC("Pod", _pod.transform.position);
			_topee = NPCManager.Instance.InstantiateTemporaryNPC("Topi", _topee.transform.position);

			// Copying the dog's speed keeps all three actors moving at the same pace.
			_pod._pathMoveSpeed = _dog._pathMoveSpeed;
			_topee._pathMoveSpeed = _dog._pathMoveSpeed;
			_pod.transform.position = _podStartPos;
			_dog.transform.position = _dogStartPos;
			_topee.transform.position = _topeeStartPos;
			
			_podAndDog.SetActive(false);
			_dog.gameObject.SetActive(true);
			_pod.gameObject.SetActive(true);
			_topee.gameObject.SetActive(true);

			_pod.SetFullPath(_paths, () =>
			{
				_podAndDog.SetActive(true);
				_pod.gameObject.SetActive(false);
				// Starts 0.9 left of the pod and slides 1.2 right over 1.25 s, ending 0.3 right of
				// it.
				_podAndDog.transform.position = _pod.transform.position + new Vector3(-0.9f,0f);
				_podAndDog.transform.DOBlendableLocalMoveBy(new Vector3(1.2f,0f), 1.25f).SetEase(Ease.OutQuad);
				DOVirtual.DelayedCall(_podAndDogAnimation.Duration, () => 
				{
					_podAndDog.SetActive(false);
					_dog.gameObject.SetActive(true);
					_pod.gameObject.SetActive(true);
					
				});
				// Timings are fractions of the clip, so a 3.1 s clip moves the dog at 0.25 s and
				// hides it at 0.9 s; _paths needs at least five entries.
				DOVirtual.DelayedCall(_podAndDogAnimation.Duration*5f/62f, () => 
				{
					_dog.SetTarget(_paths[4].location + new Vector2(0.75f,0f), 0f);
				});
				DOVirtual.DelayedCall(_podAndDogAnimation.Duration*18f/62f, () => 
				{
					_dog.gameObject.SetActive(false);					
				});
			});
			
			_dog.SetFullPath(_paths);
			
			// Topi's path appends the second waypoint shifted one unit down, moves the fifth one
			// unit right and drops the first, cloning entries before changing them.
			var topeePath = _paths.Clone().ToList();
			var newNS = (PathDescription)topeePath[1].Clone();
			newNS.location += new Vector2(0f,-1f);
			topeePath.Add(newNS);
			topeePath[4] = (PathDescription)topeePath[4].Clone();
			topeePath[4].location += new Vector2(1f, 0f);
			topeePath.RemoveAt(0);
			_topee.SetFullPath(topeePath, () =>
			{
				_topee.SetAnimationStatePermanent(0, Direction.South);
			});

			yield return WaitForContinue();
			SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut (Color.black, 60, Continue);
			yield return WaitForContinue();

			Complete();
		}
	}
}
