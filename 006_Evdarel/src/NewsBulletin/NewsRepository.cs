/*
 * Serves news headlines per language code from ScriptableObject assets, each of which holds one
 * language's list. The provider indexes the repositories by code and chooses a fallback: the
 * requested one if it is installed, otherwise the first repository. A fetch uses the matching
 * repository or the fallback and returns a task that has already completed. Each headline is
 * turned into a NewsHeadline whose icon and background are single-value observables and whose
 * command opens its URL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ralvevik.MVRP.Command;
using Evdarel.Data;
using Evdarel.Game;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Evdarel.NewsBulletin
{
	// ReSharper disable once UnusedType.Global
	[UsedImplicitly]
	public sealed class ScriptableAggregatorNewsProvider : INewsProvider
	{
		private readonly Dictionary<string, NewsRepository> _repositoryLookup;
		private readonly NewsRepository _fallbackRepository;

		public ScriptableAggregatorNewsProvider(NewsRepository[] repositories, string fallbackLanguageCode)
		{
			// ToDictionary throws on two repositories with the same language code.
			_repositoryLookup = repositories.ToDictionary(r => r.LanguageCode);
			if (!_repositoryLookup.TryGetValue(fallbackLanguageCode, out _fallbackRepository))
			{
				// With no repository for the fallback code, the first entry is used; an empty
				// array makes this index throw.
				_fallbackRepository = repositories[0];
				BlindLog.Warning($"Repository for fallback language {fallbackLanguageCode} wasn't installed. Using {_fallbackRepository.LanguageCode} as a fallback");
			}
		}

		public Task<IReadOnlyList<NewsHeadline>> FetchHeadlines(int offset, int count, string languageCode)
		{
			// The lookup is synchronous, so its result is wrapped in a task that has already
			// completed.
			return Task.FromResult(_repositoryLookup.TryGetValue(languageCode, out var repository) ?
				repository.FetchHeadlines(offset, count) :
				_fallbackRepository.FetchHeadlines(offset, count));
		}
	}

	[CreateAssetMenu(menuName = "FS/News/News provider", fileName = "NewsRepository")]
	public sealed class NewsRepository : ScriptableObject
	{
		[System.Serializable]
		private class SerializedNewsHeadline
		{
			[SerializeField] private string _header;
			[SerializeField, TextArea] private string _content;
			[SerializeField] private Sprite _icon;
			[SerializeField] private Sprite _background;
			[SerializeField] private string _url;

			public string Header => _header;
			public string Content => _content;
			public Sprite Icon => _icon;
			public Sprite Background => _background;
			public string URL => _url;
		}

		[SerializeField] private string _languageCode;
		[SerializeField] private List<SerializedNewsHeadline> _headlines;

		public string LanguageCode => _languageCode;

		public IReadOnlyList<NewsHeadline> FetchHeadlines(int offset, int count)
		{
			var headlines = new List<NewsHeadline>();
			// Example: offset 8, count 5 and 10 stored headlines gives max 10, so items 8 and 9
			// return; an offset past the end returns an empty list.
			var max = Mathf.Min(offset + count, _headlines.Count);

			for (var i = offset; i < max; i++)
			{
				var headline = _headlines[i];
				// The sprites are already loaded and are wrapped as observables that emit once.
				var icon = Observable.Return(headline.Icon);
				var background = Observable.Return(headline.Background);
				// Opens the headline's URL only when the command is executed.
				var command = new ConfigurableCommand(() => UnityEngine.Application.OpenURL(headline.URL));
				headlines.Add(new NewsHeadline(headline.Header, headline.Content, icon, background, command));
			}

			return headlines;
		}
	}
}
