/*
 * Immutable data for one headline: header and brief text, optional observables for the icon and
 * background sprites, and the command for the learn-more button. NewsHeadlineView treats a null
 * observable as "no image" and tints that image with a palette color instead.
 */
namespace Evdarel.NewsBulletin
{
    using Ralvevik.MVRP.Command;
    using System;
    using UnityEngine;

    public readonly struct NewsHeadline
    {
        public readonly string Header;
        public readonly string BriefContent;
        public readonly IObservable<Sprite> IconObservable;
        public readonly IObservable<Sprite> BackgroundImageObservable;
        public readonly ICommand LearnMoreCommand;

        public NewsHeadline(string header, string briefContent,
                            IObservable<Sprite> iconObservable,
                            IObservable<Sprite> backgroundImageObservable,
                            ICommand learnMoreCommand)
        {
            Header = header;
            BriefContent = briefContent;
            IconObservable = iconObservable;
            BackgroundImageObservable = backgroundImageObservable;
            LearnMoreCommand = learnMoreCommand;
        }
    }
}
