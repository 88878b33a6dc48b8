/*
 * Write-only Block switch plus a query on whether to show the promo.
 */
namespace Evdarel.CrossPromotion
{
    public interface IStellarPromo
    {
        bool Block { set; }

        bool ShouldShowStellarPromo();
    }
}
