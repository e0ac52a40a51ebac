using System.Linq;

namespace BrineRia.Model.Lotto.Extensions
{
    public static class LottoExtensions
    {
        /// <summary>Re-joins the space-separated lottery ids of LottoId in ascending numeric order ("12 3" gives "3 12").</summary>
        public static void SortLottoId(this RestrictedNumber number)
        {
            if (!string.IsNullOrEmpty(number.LottoId))
                number.LottoId = string.Join(" ", number.LottoId.Split(' ').OrderBy(id => id.Length).ThenBy(id => id));
        }

        /// <summary>True when either side of the pair is the bet type with that id.</summary>
        public static bool IsRelatedTo(this IncompatibleBet bet, int betTypeId)
        {
            return bet.BaseBetType.Id == betTypeId || bet.AssociatedBetType.Id == betTypeId;
        }
    }
}
