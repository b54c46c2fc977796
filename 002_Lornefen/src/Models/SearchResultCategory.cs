/*
 * A selectable filter chip whose IsSelected setter stores the value and raises change events for
 * itself and its three derived colours, so bound text, fill and border recolour together. Id, Name
 * and Count raise no events, so bound views don't see later changes to them.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Lornefen.Models
{
    /// <summary>
    /// A catalog filter chip over search results: the catalog id, its name and how many results
    /// it holds.
    /// </summary>
    public class SearchResultCategory : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TextColor)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BackgroundColor)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BorderColor)));
            }
        }

        /// <summary>
        /// Selected gives white text on a filled chip whose border matches the fill. Unselected
        /// gives coloured text on white with a light border.
        /// </summary>
        public Color TextColor => IsSelected ? Color.White : Color.FromHex("#756D98");
        public Color BackgroundColor => IsSelected ? Color.FromHex("#50CDD0") : Color.White;
        public Color BorderColor => IsSelected ? Color.FromHex("#50CDD0") : Color.FromHex("#ECECF5");
    }
}
