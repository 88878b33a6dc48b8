/*
 * Keeps lists of bots and superpowers, each with a label array, and keeps them current from
 * factory and storage events. Init copies the superpowers already stored and subscribes to bot
 * creation and superpower additions, whose handlers append to the lists and rebuild the labels.
 * Awake creates the empty bot list and label array. GetPowerById and GetTileName are lookups over
 * this data and the globe's tiles.
 */
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Globe;
using System;
using System.Collections.Generic;
using System.Linq;
using Evdarel.Bots;
using Evdarel.Superpowers;
using JetBrains.Annotations;
using UnityEngine;
using UpdateableBehaviour = UnityEngine.MonoBehaviour;
using Zenject;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Development
{
    public class BotsMonitor : UpdateableBehaviour
    {
        private DefaultBot.Factory _botsFactory;
        private IEntitiesStorage<ISuperpower> _powersStorage = null;
        private IGlobeInfo _globeInfo = null;
        
        public List<IBotMemory> Bots { get; private set; }
        public string[] BotLabels { get; private set; }

        public IList<ISuperpower> Superpowers { get; private set; }
        public string[] SuperpowerLabels { get; private set; }

        [Inject]
        private void Init(DefaultBot.Factory botsFactory, IEntitiesStorage<ISuperpower> powersStorage,
            IGlobeInfo globeInfo)
        {
            _botsFactory = botsFactory.AssertNotNull();
            _powersStorage = powersStorage.AssertNotNull();
            _globeInfo = globeInfo.AssertNotNull();

            // The entities are copied into a new list, so later additions reach Superpowers only
            // through OnSuperpowerAdded.
            Superpowers = new List<ISuperpower>(powersStorage.Entities);
            SuperpowerLabels = Superpowers.Select(s => s.StaticData.Name).ToArray();

            _botsFactory.BotCreated += OnBotCreated;
            _powersStorage.Added += OnSuperpowerAdded;
        }

        public string GetTileName(int graphId)
        {
            // Only the text after the last underscore is returned, so "Tile_12" gives "12"; a name
            // with no underscore is returned whole.
            return _globeInfo.Tiles[graphId].GameObject.name.Split('_').Last();
        }

        public ISuperpower GetPowerById(int superpowerId)
        {
            // First throws InvalidOperationException when no superpower has the id.
            return Superpowers.First((s) => s.StaticData.SuperpowerId == superpowerId);
        }
        
        private void OnSuperpowerAdded(ISuperpower power)
        {
            Superpowers.Add(power);
            // The labels are rebuilt from the whole list, so SuperpowerLabels[i] always names
            // Superpowers[i].
            SuperpowerLabels = Superpowers.Select(s => s.StaticData.Name).ToArray();
        }

        private void OnBotCreated(DefaultBot bot)
        {
            Bots.Add(bot);
            var power = Superpowers.FirstOrDefault(s => s.StaticData.SuperpowerId == bot.SuperpowerId);
            if (power != null)
            {
                // A label is added only when the bot's superpower is found, so BotLabels lines up
                // with Bots only while every bot's power is known.
                BotLabels = BotLabels.ToList().Append(power.StaticData.Name).ToArray();
            }
        }
        
        /// <summary>
        /// Awake may run before or after injection, so Superpowers is only created here when
        /// Init has not already set it.
        /// </summary>
        private void Awake()
        {
            Bots = new List<IBotMemory>();
            BotLabels = Array.Empty<string>();
            if (Superpowers == null) Superpowers = new List<ISuperpower>();
        }

        private void OnDestroy()
        {
            _botsFactory.BotCreated -= OnBotCreated;
        }
    }
}
