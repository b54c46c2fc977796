/*
 * A bindable tile whose IsSelected setter raises change events for itself, Opacity and TextColor,
 * so bound views redraw when the selection flips. The sponsor fields sit on the same type as the
 * tile fields, and only IsSelected raises an event.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Lornefen.Models
{
    /// <summary>
    /// A group tile, mapped from DataAccess.Models.GroupItem, or a sponsor row (IsSponsor) placed
    /// between the groups.
    /// </summary>
    public class GroupItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public string GroupName { get; set; }
        public string DisplayName { get; set; }
        public string ImageUrl { get; set; }

        public bool IsSponsor { get; set; }
        public string SponsorLogo { get; set; }
        public string SponsorWebUrl { get; set; }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;

                // Unlike the catalog tile, this type has no background colour, so only opacity and
                // text colour follow the selection.
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Opacity)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TextColor)));
            }
        }

        public double Opacity => IsSelected ? 1 : 0.5;
        public Color TextColor => IsSelected ? Color.FromHex("#291C64") : Color.FromHex("#756D98");
    }
}
