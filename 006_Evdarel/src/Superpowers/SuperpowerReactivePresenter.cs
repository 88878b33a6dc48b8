/*
 * Shows a superpower on the globe. Binding places its icon as an emblem just above the capital and
 * removes the emblem once the power stops being alive. For the locally selected superpower only,
 * it reveals fog of war around every owned nation, including nations added later. Fog is enabled
 * only if the FogOfWar effect is on at bind time, and the painter is switched off for good once
 * that effect turns off.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Countries;
using Evdarel.Game.Session;
using Evdarel.Globe;
using Evdarel.Utilities;
using Evdarel.VisualEffects.GlobeEffects;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superpowers
{
	[UsedImplicitly]
	public class SuperpowerReactivePresenter : ReactivePresenter<SuperpowerModel>
	{
		private const float EMBLEM_OFFSET = 0.05f;
		
		private readonly FogOfWarPainter _fogOfWarPainter;
		private readonly ICountriesViewRepository _countriesViewRepository;
		private readonly ISuperpowersReader _superpowerRepository;
		private readonly IGlobeInfo _globeInfo;

		private readonly int   _localSuperpowerId;
		private readonly SpriteRenderer _emblemPrefab;
		private          SpriteRenderer _emblem;

		
		public SuperpowerReactivePresenter(SuperpowerModel model) : base(model) { }
		
		[Inject]
		public SuperpowerReactivePresenter(CountryMaterialsCollection materials, FogOfWarPainter fogOfWarPainter, IGlobeInfo globeInfo, ISuperpowersReader repository, ICountriesViewRepository countriesViewRepository, ISingletonStorage<IGameSession> sessionStorage, SuperpowerModel model, SpriteRenderer emblemPrefab) : base(model)
		{
			_globeInfo              = globeInfo.AssertNotNull();
			_superpowerRepository   = repository.AssertNotNull();
			_fogOfWarPainter        = fogOfWarPainter.AssertNotNull();
			_countriesViewRepository = countriesViewRepository.AssertNotNull();
			
			// The selected superpower is read once here, so a later change in the session does not
			// move fog handling to another power.
			_localSuperpowerId = sessionStorage.Value.Description.SelectedSuperpower;

			materials.AssertNotNull();
			
			// Builds the idle and busy materials on the model's static data during construction,
			// before any binding uses them.
			model.StaticData.MakeMaterials(materials.CountryMaterial);
			
			_emblemPrefab = emblemPrefab.AssertNotNull();
		}

		protected override void BindDataSourceImpl(SuperpowerModel model)
		{
			var superpowerData = _superpowerRepository.GetById(model.StaticData.SuperpowerId);
			
			var capitalPosition = _countriesViewRepository.GetViewForCountry(model.StaticData.CapitalCountry).transform.position.normalized;
			// The emblem sits along the capital's direction at globe radius plus 0.05; with radius
			// 1 it is 1.05 from the centre, facing outward.
			_emblem = Object.Instantiate(_emblemPrefab, capitalPosition * _globeInfo.Radius + capitalPosition * EMBLEM_OFFSET, Quaternion.LookRotation(capitalPosition));
			_emblem.sprite = superpowerData.Icon;
			
			model.GetProperty<bool>("IsAlive")
			     .IsFalse()
			     .Subscribe(_ => Object.Destroy(_emblem.gameObject));

			// Other superpowers only get the emblem; fog reveal is only for the local player's
			// power.
			if (model.StaticData.SuperpowerId != _localSuperpowerId)
			{
				return;
			}
			
			// Nations owned at bind time are revealed here, and the Add subscription below covers
			// nations gained afterwards.
			foreach (var nation in model.Nations)
			{
				RevealMap(nation);
			}

			model.GetCollection<Nations.INation>("Nations")
			     .ObserveAdd()
			     .Select(ev => ev.Value)
			     .Subscribe(RevealMap)
			     .AddTo(Subscriptions);

			if (!model.Effects.Get<bool>("FogOfWar"))
			{
				return;
			}

			_fogOfWarPainter.Enable();
			model.Effects.ValueModified += OnBlackboardChanged;
		}

		/// <summary>
		/// The reveal radius is the largest extent of the country mesh bounds divided by the
		/// country's distance from the centre. An extent of 0.2 at distance 1 gives 0.2; at
		/// distance 2 it gives 0.1.
		/// </summary>
		private void RevealMap(Nations.INation nation)
		{
			var nationView = _countriesViewRepository.GetViewForCountry(nation.Country.GraphId);
                
			var nationBounds = nationView.GetComponent<MeshRenderer>().bounds;
			var nationSize   = nationBounds.size;
			var size         = Mathf.Max(nationSize.x, nationSize.y, nationSize.z);
			var radius       = size / nation.Country.Position.magnitude;
                
			_fogOfWarPainter.Reveal(nation.Country.Position, radius);
		}

		/// <summary>
		/// True values are ignored. The first false value disables fog and unsubscribes, so
		/// disabling happens at most once.
		/// </summary>
		private void OnBlackboardChanged(Research.Effects.EffectsBlackboard blackboard)
		{
			if (blackboard.Get<bool>("FogOfWar"))
			{
				return;
			}

			_fogOfWarPainter.Disable();
			blackboard.ValueModified -= OnBlackboardChanged;
		}
		
		protected override void DisposeImpl()
		{
			base.DisposeImpl();

			// Unity's null check is also true for an emblem already destroyed when IsAlive turned
			// false, so it is not destroyed twice.
			if (_emblem != null)
			{
				Object.Destroy(_emblem.gameObject);
			}
		}
	}
}
