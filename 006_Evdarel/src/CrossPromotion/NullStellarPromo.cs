/*
 * No-op IStellarPromo: Block is only stored, and ShouldShowStellarPromo always returns false.
 */
namespace Evdarel.CrossPromotion
{
    public class NullStellarPromo : IStellarPromo
    {
        public bool Block { get; set; }

        public bool ShouldShowStellarPromo() => false;
    }
}
