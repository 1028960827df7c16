/*
 * Rating popup: on enable, only the first entry of buttons is visible and the thank button is
 * disabled. Rate opens the Play Store page for this app's identifier and marks the profile as
 * rated and the dialog as shown. It then shows the buttons entry at count and closes half a second
 * later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    class UIRate : Popup
    {
        [SerializeField]
        private Button thankButton;

        [SerializeField]
        private GameObject[] buttons;

        private void OnEnable()
        {
            foreach (var button in buttons)
            {
                button.SetActive(false);
            }

            buttons[0].SetActive(true);
            thankButton.enabled = false;
        }

        /// <summary>
        /// Closes the UIRate dialog
        /// </summary>
        public void Close()
        {
            Close(null);
        }

        public override void OnBackButtonPressed() { }

        public void Rate(int count)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
            Profile.I.IsRated = true;
            Profile.I.IsRateDialogShown = true;

            foreach (var button in buttons)
            {
                button.SetActive(false);
            }

            // count must be a valid index into buttons, or this throws before the delayed close is
            // started.
            buttons[count].SetActive(true);
            thankButton.enabled = true;
            StartCoroutine(DelayClose());
        }

        private IEnumerator DelayClose()
        {
            yield return new WaitForSeconds(0.5f);
            Close();
        }
    }
}
