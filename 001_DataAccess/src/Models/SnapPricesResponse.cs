/*
 * Extends BaseResponse with spot values for four metals, each with change and plus-minus fields.
 * The spot time comes in raw and display form. All are strings, so callers must parse them before
 * any arithmetic.
 */
namespace DataAccess.Models
{
    public class SnapPricesResponse:BaseResponse
    {
        public string Gold { get; set; }

        public string Silver { get; set; }

        public string Platinum { get; set; }

        public string Palladium { get; set; }

        public string GoldChange { get; set; }

        public string SilverChange { get; set; }

        public string PlatinumChange { get; set; }

        public string PalladiumChange { get; set; }

        public string GoldPlusMinus { get; set; }

        public string SilverPlusMinus { get; set; }

        public string PlatinumPlusMinus { get; set; }

        public string PalladiumPlusMinus { get; set; }

        public string SpotDateTime { get; set; }

        public string SpotDateTimeDisplay { get; set; }
    }
}
