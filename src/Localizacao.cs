/*
 * Cycles the game language through the available locales. Start waits for localization to
 * initialize, finds the selected locale's index, and hides the object if none matches. MudarIdioma
 * moves to the next index, wrapping to zero after the last, and applies that locale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class Localizacao : MonoBehaviour
{
    private int localAtual = -1;

    public IEnumerator Start()
    {
        yield return LocalizationSettings.InitializationOperation;

        for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; i++)
        {
            if (LocalizationSettings.AvailableLocales.Locales[i] == LocalizationSettings.SelectedLocale)
            {
                localAtual = i;
            }
        }
        if(localAtual == -1)
        {
            gameObject.SetActive(false);
        }
    }

    public void MudarIdioma()
    {
        // With three locales, index 2 becomes 3, which equals Count, so it wraps to 0.
        if (++localAtual == LocalizationSettings.AvailableLocales.Locales.Count)
        {
            localAtual = 0;
        }
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localAtual];
    }
}
