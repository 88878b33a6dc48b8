/*
 * Shows a nation's arsenal over its country on the globe and tracks the progress of its current
 * game action. SetupForNation places and orients the view, finds the owning superpower and draws
 * the silos. Later silo changes, capacity changes and action events arrive through the public
 * callbacks. Rocket icons and their slot backgrounds are parallel arrays indexed by rocket
 * position. The nested Pool lets instances be reused.
 */
using Ralvevik.MVRP.Storage;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Countries;
using Evdarel.Data;
using Evdarel.GameActions;
using Evdarel.Globe;
using Evdarel.Rockets;
using Evdarel.Rockets.Data;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.Nations
{
    public sealed class NationView : MonoBehaviour, IGameActionView
    {
        IWeaponVisualsRepository _repository;

        [SerializeField] Image[] _rockets;
        [SerializeField] Image[] _slots;

        [SerializeField] GameObject _rocketsArea;
        [SerializeField] GameObject _progressArea;

        [SerializeField] Image _progressBar;
        [SerializeField] TMP_Text _actionSymbol;

        int _siloCapacity;
        int _maxSiloCapacity;
        
        Color _defaultSlotColor;

        IEntitiesStorage<ISuperpower> _superpowerStorage;
        ISuperpower _localSuperpower;

        IGlobeInfo _globeInfo;

        [Inject]
        [UsedImplicitly]
        void Init(IEntitiesStorage<ISuperpower> superpowersStorage,IWeaponVisualsRepository repository, IGlobeInfo globeInfo, StaticData staticData)
        {
            // Each dependency is asserted at injection time, so a missing binding shows up here
            // rather than on first use.
            _superpowerStorage = superpowersStorage.AssertNotNull(nameof(superpowersStorage));
            _repository = repository.AssertNotNull(nameof(repository));
            _globeInfo = globeInfo.AssertNotNull(nameof(globeInfo));
            _maxSiloCapacity = staticData.MaxSiloCapacity;
            // The first slot's color from the prefab is the "empty" color restored later, so
            // _slots must have at least one entry when injection runs.
            _defaultSlotColor = _slots[0].color;
        }

        public void SetActionVisible(bool value)
        {
            gameObject.SetActive(value);
        }

        public void SetupForNation(INation nation)
        {
            ICountryInfo countryInfo = _globeInfo.Tiles[nation.Country.GraphId];

            Transform tr = transform;

            // Scaling the locator position by 1.02 moves the view 2% farther from the world
            // origin, lifting it slightly off the surface.
            tr.position = countryInfo.ArsenalLocator.position * 1.02f;
            // Forward points back toward the world origin, so the view faces inward along the line
            // through the globe's centre.
            tr.forward = -tr.position.normalized;

            // The owner's superpower is kept because rocket icons depend on its per-type rocket
            // level.
            _localSuperpower = _superpowerStorage.FirstOrDefault(s => s.StaticData.SuperpowerId == nation.Owner);

            OnSiloModified(nation.Silos);
        }

        /// <summary>
        /// Draws rockets in silo order, and within each silo lists ready rockets, then those under
        /// construction, then those being dismantled. For example, silos {ready 2, construction 1}
        /// and {deconstruction 1} fill indices 0–1 white, 2 cyan-blue and 3 red-yellow. Every index
        /// after that up to _maxSiloCapacity is hidden and reset. Both arrays need at least
        /// _maxSiloCapacity entries, and the silo totals must not exceed it.
        /// </summary>
        public void OnSiloModified(NationSilos silos)
        {
            void ActivateRocketMiniature(int index, WeaponType type, Color color)
            {
                _rockets[index].gameObject.SetActive(true);
                // The sprite depends on the superpower's current level for this weapon type, so
                // the same type can look different between owners.
                int levelIndex = _localSuperpower.GetRocketLevelIndex(type);
                
                RocketLevelVisual visual = _repository.GetVisual(type, levelIndex);
                
                _rockets[index].sprite = visual.Sprite;
                _rockets[index].color = color;
                // A filled slot turns black. The trailing loop restores the default color on every
                // slot that is no longer filled.
                _slots[index].color = Color.black;
            }
            
            int maxCount = silos.SiloArray.Length;
            int currentRocketIndex = 0;
            
            for (int j = 0; j < maxCount; j++)
            {
                Silo currentSilo = silos.SiloArray[j];
                for (int i = 0; i < currentSilo.ReadyCount; i++)
                {
                    ActivateRocketMiniature(currentRocketIndex, currentSilo.Type, Color.white);
                    currentRocketIndex++;
                }
                
                for (int i = 0; i < currentSilo.ConstructionCount; i++)
                {
                    ActivateRocketMiniature(currentRocketIndex, currentSilo.Type, Color.Lerp(Color.cyan, Color.blue, 0.5f));
                    currentRocketIndex++;
                }
                
                for (int i = 0; i < currentSilo.DeconstructionCount; i++)
                {
                    ActivateRocketMiniature(currentRocketIndex, currentSilo.Type, Color.Lerp(Color.red, Color.yellow, 0.5f));
                    currentRocketIndex++;
                }
            }

            for (; currentRocketIndex < _maxSiloCapacity; currentRocketIndex++)
            {
                _rockets[currentRocketIndex].gameObject.SetActive(false);
                _slots[currentRocketIndex].color = _defaultSlotColor;
            }
        }

        /// <summary>
        /// Shows only slots with index below the capacity. With capacity 3 and a maximum of 5,
        /// slots 0–2 are visible and 3–4 are hidden. Rocket icons are left alone.
        /// </summary>
        public void OnSiloCapacityChanged(int capacity)
        {
            _siloCapacity = capacity;
            
            for (int i = 0 ; i < _maxSiloCapacity ; i++)
                _slots[i].gameObject.SetActive(i < _siloCapacity);
        }

        public void SetActionType(GameActionType type)
        {
            _actionSymbol.text = type.GetSymbol();
            
            // Rockets show for Construct, Deconstruct and None. Progress shows for every type
            // except Attack, Defend and None, so Construct and Deconstruct show both.
            _rocketsArea.SetActive(type == GameActionType.Construct || type == GameActionType.Deconstruct || type == GameActionType.None);
            _progressArea.SetActive(type != GameActionType.Attack && type != GameActionType.Defend && type != GameActionType.None);
        }

        public void OnStarted()
        {
            _progressArea.SetActive(true);
        }

        public void OnProgress(float progress)
        {
            // The fill amount is set as given, with no clamping.
            _progressBar.fillAmount = progress;
        }

        public void OnCompleted()
        {
            _progressArea.SetActive(false);
        }
        
        public void OnInterrupted()
        {
            _progressArea.SetActive(false);
        }

        [UsedImplicitly]
        public sealed class Pool : MonoMemoryPool<NationView> { }

    }
}
