/*
 * Installs shared utilities. Rounded-UI components get their Canvas and RoundedUIInfo from parent
 * objects, and the color palette and player-prefs options are bound. Mail goes through Mailchimp
 * wrapped by a sentinel that saves pending data to a file and retries.
 */
using System.IO;
using Evdarel.ColorPalette;
using Evdarel.Data.PersistentData;
using Evdarel.Mail;
using Evdarel.ThirdParty.Mailchimp;
using Evdarel.UITools;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Installation
{
	public class UtilitiesInstaller : MonoInstaller
	{
		[SerializeField] private ColorPalettePreset _colorPalette;

		public override void InstallBindings()
		{
			Container.Bind<Canvas>().To<Canvas>().FromComponentInParents().WhenInjectedInto<RoundedUIInfo>();
			Container.Bind<RoundedUIInfo>().To<RoundedUIInfo>().FromComponentInParents().WhenInjectedInto<RoundedUI>();
			Container.BindInstance(_colorPalette);
			Container.BindInterfacesTo<PlayerPrefsOptionsContainer>().AsSingle();
			
			string subFilePath = Path.Combine(UnityEngine.Application.persistentDataPath, ".mailSubmissionData");
			Container.Bind<IMailSubmitter>().To<MailchimpSubmitter>().AsSingle();
			// The arguments fill the sentinel's fileName and retryIntervalMinutes, so failed
			// submissions are retried every 5 minutes.
			Container.Decorate<IMailSubmitter>().With<MailSubmitterSentinel>().WithArguments(subFilePath, 5f);
		}
	}
}
