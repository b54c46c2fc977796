namespace DataAccess.Models
{
    /// <summary>
    /// Wholesale (grey) and retail (CPG) value of one grade; a PlusMinus value starting with "-"
    /// is a fall, "0" no change.
    /// </summary>
    public class PricingItem
    {
        public int Grade { get; set; }
        public bool IsCac { get; set; }
        public string GreyVal { get; set; }
        public string CpgVal { get; set; }
        public string GreyPlusMinusValue { get; set; }
        public string CpgPlusMinusValue { get; set; }
    }
}
