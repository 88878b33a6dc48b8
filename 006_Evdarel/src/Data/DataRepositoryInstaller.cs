/*
 * Builds one shared data repository from a set of text assets and registers it with the Zenject
 * container as the IDataRepositoryReader. Each asset's text is parsed as CSV under the asset's
 * name, and a StaticData object is bound as a single instance next to it.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.DataManagement;
using Ralvevik.DataManagement.Parsers;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Data
{
	[UsedImplicitly]
	public class DataRepositoryInstaller : Installer<IEnumerable<TextAsset>, DataRepositoryInstaller>
	{
		private readonly IEnumerable<TextAsset> _assets;

		public DataRepositoryInstaller(IEnumerable<TextAsset> assets)
		{
			_assets = assets.AssertNotNull();
		}

		public override void InstallBindings()
		{
			Container
				.Bind<IDataRepositoryReader>()
				.To<DataRepository>()
				.FromMethod(Initialize)
				.AsSingle();

			Container.Bind<StaticData>().ToSelf().AsSingle().NonLazy();
		}

		private DataRepository Initialize()
		{
			var dataRepository = new DataRepository();

			foreach (TextAsset asset in _assets)
			{
				// A status other than Ok is only logged; the loop moves on to the next asset, and
				// the repository is returned either way.
				ParseStatus status = CsvDataParser.Parse(dataRepository, asset.name, asset.text);
				if (status != ParseStatus.Ok)
				{
					BlindLog.Error($"DataRepositoryInstaller encountered an error when parsing {asset.name}: {status}");
				}
			}

			return dataRepository;
		}
	}
}
