using System.Globalization;
using DataAccess.Helpers;

namespace DataAccess.Models
{
    /// <summary>
    /// One grade row of an entry's price table: CPG, Grey, Green and the two Blue values, each
    /// with its change; a value shows only when present, its icon follows the change's sign.
    /// </summary>
    public class PriceDetail
    {
        public int Grade { get; set; }
        public string GradeLabel { get; set; }
        public bool IsCac { get; set; }
        public string CPG { get; set; }
        public string Grey { get; set; }
        public string Green { get; set; }
        public string BlueP { get; set; }
        public string BlueN { get; set; }
        public string CpgPlusMinus { get; set; }
        public string GreyPlusMinus { get; set; }
        public string GreenPlusMinus { get; set; }
        public string BluePPlusMinus { get; set; }
        public string BlueNPlusMinus { get; set; }

        public bool CpgIsVisible => !string.IsNullOrEmpty(CPG);
        public bool GreyIsVisible => !string.IsNullOrEmpty(Grey);
        public bool GreenIsVisible => !string.IsNullOrEmpty(Green);
        public bool BluePIsVisible => !string.IsNullOrEmpty(BlueP);
        public bool BlueNIsVisible => !string.IsNullOrEmpty(BlueN);
        public bool HasMoreThanCpg => GreyIsVisible || GreenIsVisible || BluePIsVisible || BlueNIsVisible;

        public string CpgIcon => Arrow(CpgPlusMinus);
        public string GreyIcon => Arrow(GreyPlusMinus);
        public string GreenIcon => Arrow(GreenPlusMinus);
        public string BlueIcon => Arrow(BluePPlusMinus);
        public string BlueNIcon => Arrow(BlueNPlusMinus);

        /// <summary>
        /// "-3.00" gives the down arrow, a zero change ("0", "0.00") the flat one, anything else
        /// ("0.35") the up arrow; no text gives no icon.
        /// </summary>
        public static string Arrow(string plusMinus)
        {
            if (string.IsNullOrWhiteSpace(plusMinus))
                return null;
            if (plusMinus.StartsWith("-"))
                return Constants.DownArrowIcon;
            return decimal.TryParse(plusMinus, NumberStyles.Number, CultureInfo.InvariantCulture, out var change) && change == 0
                ? Constants.FlatArrowIcon : Constants.UpArrowIcon;
        }
    }
}
