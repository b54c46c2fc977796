/*
 * A bindable tile whose selection state drives its look. Setting IsSelected raises change events
 * for itself and for the three values derived from it, so bound opacity, text colour and
 * background all refresh together. Id, DisplayName and ImageUrl raise no events, so bound views
 * won't see changes made to them after binding.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Lornefen.Models
{
    /// <summary>
    /// A catalog tile, mapped from DataAccess.Models.CatalogItem; at most one is selected.
    /// </summary>
    public class CatalogItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public long Id { get; set; }
        public string DisplayName { get; set; }
        public string ImageUrl { get; set; }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Returning on an equal value avoids four redundant notifications, for example
                // when an already selected tile is selected again.
                if (isSelected == value)
                    return;

                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Opacity)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TextColor)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BgColor)));
            }
        }

        public double Opacity => IsSelected ? 1 : 0.5;
        public Color TextColor => IsSelected ? Color.FromHex("#291C64") : Color.FromHex("#756D98");
        public Color BgColor => IsSelected ? Color.FromHex("#50CDD0") : Color.FromHex("#ECECF5");
    }
}
