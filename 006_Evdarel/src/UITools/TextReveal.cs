/*
 * Animates a TextMeshPro text appearing one character at a time, jittering each non-space glyph's
 * texture coordinates a set number of times before it settles, after a letter sound and an
 * optional delay. Enabling the object starts a reveal; disabling it or calling ForceFinish stops
 * the reveal and shows all text, and both paths raise Finished. Waits use either Unity's
 * WaitForSeconds or a loop-manager-driven wait, chosen by a serialized flag. A localization event
 * while active sets _dirty, which makes the next jitter step keep its offset instead of
 * subtracting it.
 */
using System;
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DataUtilities;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Audio.SFX;
using Evdarel.Utilities;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Evdarel.UITools
{
	[RequireComponent(typeof(TMP_Text))]
	public sealed class TextReveal : MonoBehaviour
	{
		/// <summary>
		/// Texts longer than this many characters get the long letter clip.
		/// </summary>
		private const int LONG_SFX_THRESHOLD = 20;
		/// <summary>
		/// This is the half-width of the extra jitter for each corner, which gives up to plus or
		/// minus 0.02 on top of the shared offset.
		/// </summary>
		private const float UV_PERTURBATION = 0.02f;

		[SerializeField]
		private float _revealDelay;

		[SerializeField]
		private float _letterChangeTime;

		[SerializeField]
		private int _wrongLettersCount;

		[SerializeField]
		private bool _isTimeDependent;

		private ICoroutineDispatcher _coroutineDispatcher;

		/// <summary>
		/// Every restart stops this id before storing the new one, so each component runs at most
		/// one reveal at a time.
		/// </summary>
		private long _routineId;

		private TMP_Text _text;

		/// <summary>
		/// OnLocalize sets this flag, and it is cleared after every jitter step.
		/// </summary>
		private bool _dirty;

		private ILoopManager _loopManager;
		private LettersSFXPlayer _sfxPlayer;

		[Inject]
		private void Init(ICoroutineDispatcher coroutineDispatcher, ILoopManager loopManager, LettersSFXPlayer sfxPlayer)
		{
			_loopManager = loopManager.AssertNotNull();
			_coroutineDispatcher = coroutineDispatcher.AssertNotNull();
			_sfxPlayer = sfxPlayer.AssertNotNull();
		}

		public event Action Finished;

		private void Awake()
		{
			_text = GetComponent<TMP_Text>();
			LocalizationManager.OnLocalizeEvent += OnLocalize;
		}

		private void OnEnable()
		{
			RevealText();
		}

		private void OnDisable()
		{
			ForceFinish();
		}

		public void ForceFinish()
		{
			_coroutineDispatcher.Stop(_routineId);
			// int.MaxValue lifts the visible-character limit entirely.
			_text.maxVisibleCharacters = int.MaxValue;

			// This also fires when no reveal was running, e.g. on every OnDisable.
			Finished?.Invoke();
		}

		public void RevealText()
		{
			_coroutineDispatcher.Stop(_routineId);
			_routineId = _coroutineDispatcher.Run(AnimationRoutine());
		}

		public void RevealText(string text)
		{
			_text.text = text;
			RevealText();
		}

		private void PlayLettersSound()
		{
			if (gameObject.activeInHierarchy)
			{
				// The ?. operator makes a null text compare as false, so a null text picks the
				// short clip.
				if (_text.text?.Length > LONG_SFX_THRESHOLD)
				{
					_sfxPlayer.PlayLongClip(_revealDelay);
				}
				else
				{
					_sfxPlayer.PlayShortClip(_revealDelay);
				}
			}
		}

		private IEnumerator AnimationRoutine()
		{
			// All characters are hidden first, then one frame passes before the sound and the
			// optional delay.
			_text.maxVisibleCharacters = 0;
			yield return null;
			PlayLettersSound();

			if (_revealDelay > 0)
			{
				yield return Wait(_revealDelay);
			}

			// Empty text ends the routine without raising Finished and leaves maxVisibleCharacters
			// at 0.
			if (_text.text.IsNullOrEmpty())
			{
				yield break;
			}

			TMP_TextInfo textInfo = _text.textInfo;

			// Each pass shows one more character. Whitespace is shown at once, with no jitter and
			// no wait.
			for (int characterIndex = 0; characterIndex < _text.textInfo.characterCount; ++characterIndex)
			{
				_text.maxVisibleCharacters = characterIndex + 1;

				TMP_CharacterInfo characterInfo = textInfo.characterInfo[characterIndex];

				if (char.IsWhiteSpace(characterInfo.character) == false)
				{
					// The mesh is regenerated before its UV array is read, so the edits below work
					// on current vertex data.
					_text.ForceMeshUpdate();
					TMP_MeshInfo meshInfo = textInfo.meshInfo[characterInfo.materialReferenceIndex];
					int charMeshIndex = characterInfo.vertexIndex;
					Vector2[] uvs = meshInfo.uvs0;

					for (var i = 0; i < _wrongLettersCount; ++i)
					{
						// The shared offset falls between -1 and 1 on each axis; e.g. Random.value
						// 0.8 gives 2 times 0.3, or 0.6. Each corner then adds its own small
						// jitter, so the quad samples a shifted and slightly skewed region.
						Vector2 perturb = 2 * new Vector2((Random.value - 0.5f), Random.value - 0.5f);
						Vector2 perturb0 = perturb + RandomPerturbation();
						Vector2 perturb1 = perturb + RandomPerturbation();
						Vector2 perturb2 = perturb + RandomPerturbation();
						Vector2 perturb3 = perturb + RandomPerturbation();
						// The glyph's four quad vertices start at vertexIndex.
						uvs[charMeshIndex] += perturb0;
						uvs[charMeshIndex + 1] += perturb1;
						uvs[charMeshIndex + 2] += perturb2;
						uvs[charMeshIndex + 3] += perturb3;

						_text.UpdateVertexData(TMP_VertexDataUpdateFlags.Uv0);

						yield return Wait(_letterChangeTime);

						// The offsets are undone after the wait unless a localization event fired
						// meanwhile, in which case they stay and only the flag is reset.
						if (_dirty == false)
						{
							uvs[charMeshIndex] -= perturb0;
							uvs[charMeshIndex + 1] -= perturb1;
							uvs[charMeshIndex + 2] -= perturb2;
							uvs[charMeshIndex + 3] -= perturb3;
						}

						_dirty = false;
					}

					// This pushes the restored UVs after the last jitter step of the glyph.
					_text.UpdateVertexData(TMP_VertexDataUpdateFlags.Uv0);
				}
			}

			// Normal completion also lifts the limit and raises Finished.
			_text.maxVisibleCharacters = int.MaxValue;
			Finished?.Invoke();
		}

		private void OnLocalize()
		{
			if (gameObject.activeInHierarchy)
			{
				_dirty = true;
			}
		}

		private object Wait(float time)
		{
			// The cast to object lets the conditional choose between two unrelated yield
			// instruction types.
			return _isTimeDependent ? (object) new WaitForSecondsTimeDependent(time, _loopManager) : new WaitForSeconds(time);
		}

		private void OnDestroy()
		{
			// The ?. operator covers a component destroyed before injection set the dispatcher.
			_coroutineDispatcher?.Stop(_routineId);
			LocalizationManager.OnLocalizeEvent -= OnLocalize;
		}

		private static Vector2 RandomPerturbation()
		{
			return 2 * UV_PERTURBATION * new Vector2((Random.value - 0.5f), Random.value - 0.5f);
		}
	}
}
