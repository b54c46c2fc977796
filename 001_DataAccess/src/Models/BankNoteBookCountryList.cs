using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// Countries of the banknote book; each has its own PDF.
    /// </summary>
    public class BankNoteBookCountryList
    {
        public List<CountryItem> Data { get; set; }
    }

    /// <summary>
    /// One country chapter; Filename names its PDF.
    /// </summary>
    public class CountryItem
    {
        public string Filename { get; set; }
        public string Chapter { get; set; }
        public string Region { get; set; }
    }
}
