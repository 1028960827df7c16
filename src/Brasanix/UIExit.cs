/*
 * Exit confirmation popup: Back closes it, Exit quits with code 0, and the back button does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    class UIExit : Popup
    {
        public void Back()
        {
            Close();
        }

        public void Exit()
        {
            Application.Quit(0);
        }

        public override void OnBackButtonPressed() { }
    }
}
