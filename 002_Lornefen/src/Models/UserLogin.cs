/*
 * Login form model whose setters always notify, even when the value is unchanged.
 * OnPropertyChanged also raises events for CanSubmit and SubmitButtonOpacity, so a bound button
 * brightens as soon as both fields hold non-whitespace text.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lornefen.Models
{
    /// <summary>
    /// The login form's fields; maps both ways with DataAccess.Models.UserLoginRequest.
    /// </summary>
    public class UserLogin : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        string username;
        public string Username
        {
            get => username;
            set { username = value; OnPropertyChanged(); }
        }

        string password;
        public string Password
        {
            get => password;
            set { password = value; OnPropertyChanged(); }
        }

        public bool CanSubmit => !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password);

        /// <summary>
        /// For example, Username "ann" with Password "  " gives CanSubmit false and an opacity of
        /// 0.5.
        /// </summary>
        public double SubmitButtonOpacity => CanSubmit ? 1 : 0.5;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanSubmit)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SubmitButtonOpacity)));
        }
    }
}
