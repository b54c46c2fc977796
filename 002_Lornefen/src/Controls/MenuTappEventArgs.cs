/*
 * Carries the string id of a tapped menu button as event data.
 */
using System;

namespace Lornefen.Controls
{
    public class MenuTappEventArgs : EventArgs
    {
        public MenuTappEventArgs(string id)
        {
            ButtonId = id;
        }
        public string ButtonId { get; set; }
    }
}
