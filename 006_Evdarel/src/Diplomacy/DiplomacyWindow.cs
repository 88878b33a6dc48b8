/*
 * Drives the diplomacy screen: a button per superpower at its own angle, a pool of markers that
 * draw each treaty as an arc spanning its members' angles, a negotiation progress widget, and one
 * action button that either starts talks with the selected power or leaves the local pact.
 * SetParticipatingPowers must run before any treaty is set up, because it fixes the local id that
 * decides which button a member uses. Clicks reach the game only through the command properties
 * assigned from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Command;
using Evdarel.Bots.Grudges;
using Evdarel.Nations;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Widgets;
using Evdarel.UiSystem.Window;
using Evdarel.Utilities.Logging;
using Ralvevik.BlindUtilities.Science;
using I2.Loc;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Diplomacy {
	public class DiplomacyWindow : WindowController {
		[SerializeField]
		private DiplomacyPowerButton _localPlayerPowerButton;
		[SerializeField]
		private DiplomacyPowerButton[] _remotePlayerButtons;
		[SerializeField]
		private NegotiationsWidget _negotiations;
		[SerializeField]
		private Button _actionButton;
		[SerializeField]
		private TMP_Text _actionText;
		[SerializeField]
		private float _treatySpacing;
		/// <summary>
		/// The length of this pool caps how many treaties can be drawn at once; further ones are
		/// logged and not drawn.
		/// </summary>
		[SerializeField]
		private TreatyMarker[] _treatyIndicator;
		[SerializeField]
		private AnnouncementView _announcement;

		/// <summary>
		/// Maps each marker to the treaty it currently draws; null marks a free marker.
		/// </summary>
		private Dictionary<TreatyMarker, ITreaty> _markersUsage;
		private List<DiplomacyPowerButton> _buttons;
		/// <summary>
		/// Id of the selected power, or -1 for none, which disables the action button.
		/// </summary>
		private int _selectedSuperpower;
		/// <summary>
		/// Set only by SetParticipatingPowers; SetupTreaty and RemoveTreaty compare against it to
		/// pick the local button.
		/// </summary>
		private int _ownId;
		private ITreaty _localTreaty;

		public AnnouncementView AnnouncementView => _announcement;

		/// <summary>
		/// Each command is null-checked before use, so an unassigned command makes its action do
		/// nothing.
		/// </summary>
		public ICommand CancelCommand { private get; set; }
		public ICommand<int> NegotiateCommand { private get; set; }
		public ICommand LeavePactCommand { private get; set; }
		public ICommand AbortNegotiationsCommand { private get; set; }


		protected override void AwakeImpl() {
			base.AwakeImpl();
			
			for (int i = 0; i < _treatyIndicator.Length; i++) {
				_treatyIndicator[i].SetSizeByLaneDistance(i * _treatySpacing);
			}

			// Every marker starts free. Marker i was given lane distance i times the spacing, so
			// with a spacing of 12 the third marker sits at 24.
			_markersUsage = _treatyIndicator.ToDictionary(k => k, v => (ITreaty) null);
			_buttons = new List<DiplomacyPowerButton>();
		}

		protected override void OnHierarchyChanged() {
			base.OnHierarchyChanged();
			OnSuperpowerSelected(-1, string.Empty);
		}

		public override void Close() {
			AbortNegotiationsCommand?.Execute();
			CancelCommand?.Execute();
		}

		[UsedImplicitly]
		public void Negotiate() {
			// `== true` treats a missing local treaty as non-membership, so without a pact this
			// always negotiates.
			if (_localTreaty?.IsMember(_selectedSuperpower) == true) {
				LeavePactCommand?.Execute();
			}
			else {
				NegotiateCommand?.Execute(_selectedSuperpower);	
			}
		}

		[UsedImplicitly]
		public void Abort() {
			AbortNegotiationsCommand?.Execute();
		}	

		public void SetParticipatingPowers(IReadOnlyList<ISuperpower> powers, int localPlayerIndex) {
			if(localPlayerIndex >= powers.Count) {
				return;
			}
			
			// playerIndex walks the powers while i walks the remote buttons, and i-- reuses the
			// same button slot after the local index. Example: 4 powers, local index 1, 3 buttons:
			// remote 0 gets power 0, the local button gets power 1, remote 1 gets power 2, remote
			// 2 gets power 3.
			int playerIndex = 0;
			for (int i = 0; i < _remotePlayerButtons.Length; i++) {
				if(playerIndex == localPlayerIndex) {
					_ownId = powers[playerIndex].StaticData.SuperpowerId;
					_localPlayerPowerButton.SetUp(_ownId, OnSuperpowerSelected);
					i--;
				} else {
					if(playerIndex < powers.Count) {
						_remotePlayerButtons[i].gameObject.SetActive(true);
						_remotePlayerButtons[i].SetUp(powers[playerIndex].StaticData.SuperpowerId, OnSuperpowerSelected);
					}
					else {
						_remotePlayerButtons[i].gameObject.SetActive(false);
						_remotePlayerButtons[i].SetTreaty(null, 0, new Color());
					}
				}
				playerIndex++;
			}
			// If the loop ran out of remote buttons before reaching the local index, the local
			// button is set up here; powers past the last button get none.
			if(playerIndex <= localPlayerIndex) {
				_ownId = powers[localPlayerIndex].StaticData.SuperpowerId;
				_localPlayerPowerButton.SetUp(_ownId, OnSuperpowerSelected);
			}
			
			_negotiations.Hide();
		}

		public void UpdateProgress(float progress) {
			_negotiations.Progress(progress);
		}

		public void StartNegotiations(int self, int them) {
			_negotiations.Show(self, them);
			_actionButton.gameObject.SetActive(false);
		}

		public void EndNegotiations() {
			_negotiations.Hide();
			_actionButton.gameObject.SetActive(true);
		}

		public void MarkPowerDead(ISuperpower power) {
			int id = power.StaticData.SuperpowerId;

			// Only remote buttons are searched, so the local button is never killed here.
			foreach (var t in _remotePlayerButtons) {
				if(t.SuperpowerId == id) {
					t.Kill();
					break;
				}
			}
		}

		public void SetupTreaty(ITreaty treaty, Color treatyColor) {
			_buttons.Clear();
			
			TreatyMarker marker = ObtainMarker(treaty);
			// With every marker in use, nothing is drawn and _localTreaty is left unchanged.
			if(marker == null) {
				return;
			}
			
			bool belongsToNegotiation = false;
			int length = treaty.ParticipatingPowers.Count;
			for (int i = 0; i < length; i++) {
				var power = treaty.ParticipatingPowers[i];
				int id = power.StaticData.SuperpowerId;
				var correspondingButton = power.StaticData.SuperpowerId != _ownId ? _remotePlayerButtons.FirstOrDefault(b => b.SuperpowerId == id) : _localPlayerPowerButton;

				if(id == _ownId) {
					belongsToNegotiation = true;
				}
				
				// A member without a button still counts toward belongsToNegotiation, but it adds
				// no angle.
				if(correspondingButton == null) continue;
				_buttons.Add(correspondingButton);
				
				correspondingButton.SetTreaty(treaty, marker.LaneDistance, treatyColor);
			}

			if(belongsToNegotiation) {
				_localTreaty = treaty;
			}
			
			// If any two consecutive members lie more than 180 degrees apart, every angle is
			// turned by 180 so the arc does not wrap past 0. Example: 350 and 10 become 170 and
			// 190, giving a span of 20, a position of 190-180 = 10 and a fill of 20/360; without
			// the turn the span would be 340.
			float firstPosition = 0f;
			for (int i = 1; i < _buttons.Count; i++) {
				if(Mathf.Abs(_buttons[i].Angle-_buttons[i-1].Angle) > 180f) {
					firstPosition = 180f;
				}
			}

			float[] buttonAngles = new float[_buttons.Count];
			for (int i = 0; i < buttonAngles.Length; i++) {
				buttonAngles[i] = BlindMath.Mod(_buttons[i].Angle + firstPosition, 360f);
			}
			
			Array.Sort(buttonAngles);
			
			// At least one matched button is needed, since the sorted array is read at 0 and at
			// Length-1; a single member gives span 0.
			float span = Mathf.Abs(buttonAngles[buttonAngles.Length-1]-buttonAngles[0]);
			
			marker.Enable(BlindMath.Mod(buttonAngles[buttonAngles.Length-1]-firstPosition,360f), span/360f, treatyColor);
			
			RefreshActionButton();
		}

		public void Clear() {
			// Resets every button and marker but leaves _markersUsage and _localTreaty as they
			// are; only ReturnMarker frees a marker entry.
			_localPlayerPowerButton.SetTreaty(null, 0, new Color());
			for (int i = 0; i < _remotePlayerButtons.Length; i++) {
				_remotePlayerButtons[i].SetTreaty(null, 0, new Color());
			}
			for (int i = 0; i < _treatyIndicator.Length; i++) {
				_treatyIndicator[i].Disable();
			}
		}

		public void RemoveTreaty(ITreaty treaty) {
			ReturnMarker(treaty);
			if(_localTreaty == treaty) {
				_localTreaty = null;
			}

			for (int i = 0; i < treaty.ParticipatingPowers.Count; i++) {
				var member = treaty.ParticipatingPowers[i];
				var correspondingButton = member.StaticData.SuperpowerId != _ownId ? _remotePlayerButtons.FirstOrDefault(b => b.SuperpowerId == member.StaticData.SuperpowerId) : _localPlayerPowerButton;
				if(correspondingButton != null) correspondingButton.SetTreaty(null, 0, new Color());	
			}
			
			RefreshActionButton();
		}
		
		private void OnSuperpowerSelected(int superpowerId, string superpowerName) {
			// Every power button calls this, the local one included, but only remote buttons are
			// highlighted.
			_selectedSuperpower = superpowerId;
			for (int i = 0; i < _remotePlayerButtons.Length; i++) {
				_remotePlayerButtons[i].Highlighted = _remotePlayerButtons[i].SuperpowerId == superpowerId;
			}

			RefreshActionButton();
		}

		private TreatyMarker ObtainMarker(ITreaty treaty) {
			// Takes the first free entry in the dictionary's enumeration order and holds it for
			// this treaty until ReturnMarker.
			TreatyMarker firstMarker =  _markersUsage.Where((pair) => pair.Value == null).Select((pair) => pair.Key).FirstOrDefault();
			if(firstMarker == null) {
				BlindLog.Error("Impossible to view treaty: failed to obtain TreatyMarker");
				return null;
			}
			
			_markersUsage[firstMarker] = treaty;
			return firstMarker;	
		}

		private void ReturnMarker(ITreaty treaty){
			TreatyMarker marker = _markersUsage.Where((pair) => pair.Value == treaty).Select((pair) => pair.Key).FirstOrDefault();
			if(marker == null) {
				return;
			}
			
			marker.Disable();
			_markersUsage[marker] = null;
		}

		private void RefreshActionButton() {
			_actionButton.interactable = _selectedSuperpower >= 0;
			_actionText.text = _localTreaty?.IsMember(_selectedSuperpower) == true ? ScriptLocalization.Tabellenblatt1.NAP_leave_pact : ScriptLocalization.Tabellenblatt1.NAP_negotiate;
		}
	}
}
