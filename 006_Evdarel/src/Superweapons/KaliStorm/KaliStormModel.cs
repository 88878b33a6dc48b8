/*
 * Holds a storm's area of effect and ties the two lifetimes together. When the area is disposed,
 * CascadeDispose runs; when the model is disposed, it disposes the area. The injected constructor
 * also registers "Aoe" for serialization. Its setter re-links a deserialized area in the same two
 * ways.
 */
using System.Collections.Generic;
using Evdarel.Rockets.AreaOfEffect;
using JetBrains.Annotations;
using Ralvevik.MVRP.Model;
using Zenject;

namespace Evdarel.Superweapons.KaliStorm
{
[UsedImplicitly]
public class KaliStormModel : SerializableModel<KaliStormModel>, IKaliStorm
{
    protected sealed override List<PropertySerialization> SerializationStrategy { get; }

    public IAreaOfEffect Aoe { get; private set; }

    public KaliStormModel(int id, IAreaOfEffect aoe) : base(id)
    {
        SerializationStrategy = new List<PropertySerialization>();
        Aoe = aoe;
        // A null area is allowed here, so the Disposing link is only made when one is given.
        if(Aoe != null) Aoe.Disposing += CascadeDispose;

        Disposing += _ => Aoe?.Dispose();

        RegisterDataStreams(this);
    }
                
    [Inject]
    public KaliStormModel(int id, IAreaOfEffect aoe, AreaOfEffectPropertySerializationFactory propertySerializationFactory) : this(id, aoe)
    {
        // The serialized setter replaces Aoe and repeats the disposal links for the new area.
        SerializationStrategy.Add(propertySerializationFactory.Create("Aoe", ()=> Aoe, a =>
        {
            Aoe = a;
            Aoe.Disposing += CascadeDispose;
            Disposing += _ => Aoe?.Dispose();
        }));
    }
}
}
