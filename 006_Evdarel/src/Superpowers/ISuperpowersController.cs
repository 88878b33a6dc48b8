/*
 * Adds a superpower from its static data and superweapon list, and reads available superpowers,
 * one by id, and the research paths.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets;

namespace Evdarel.Superpowers
{
    public interface ISuperpowersController
    {
        ISuperpower AddSuperpower(ISuperpowerData data, IList<WeaponType> superweapons);
    }

    public interface ISuperpowersReader
    {
        IReadOnlyList<ISuperpowerData> AvailableSuperpowers { get; }
        ISuperpowerData GetById(int superpowerId);
        IReadOnlyList<Research.ResearchType> ResearchPaths { get; }
    }
}
