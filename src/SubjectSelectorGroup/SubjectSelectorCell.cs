/*
 * Sets up one row of a subject list and toggles how it looks when selected. Initialize fills the
 * labels and picks one of two background sprites from the dark flag. OnSelectSubject flips
 * bIsSelected and switches between the theme's highlight sprite and that same alternating sprite,
 * so Initialize must run first for the deselected look to be right.
 */
using UnityEngine;

namespace SubjectSelectorGroup
{
    public class SubjectSelectorCell : MonoBehaviour
    {
        public UISprite     usBackground;               // Subject의 background (Sprite)
        public UILabel      ulSubject;                  // Subject name (Label)
        public UILabel      ulSubject_KOR;              // 번역된 Korean subject name (Label)
        public Subject      cSubject;

        public bool         bIsDarkBG;                  // 짝수 (true) 홀수 (false) Background 정해주는 BOOL
        public bool         bIsSelected;                // 선택했는지 안했는지 확인해주는 BOOL

        public void Initialize(Subject subject, bool isDarkBG) 
        {
            cSubject        = subject;
            bIsSelected     = false;

            // Only in Japanese does the Korean label change; in other languages its text and
            // visibility are left as they were.
            if (PlayerData.SettingsLanguage == Language.JPN)
            {
                if(subject.szKoreanSubject == null)
                {
                    ulSubject.text = subject.szSubject;
                    ulSubject_KOR.gameObject.SetActive(false);
                    // With the second label hidden, the subject label is moved to the cell's local
                    // origin so the single name stands alone.
                    ulSubject.transform.localPosition = new Vector2(0f, 0f);
                }
                else
                {
                    ulSubject.text = subject.szSubject;
                    ulSubject_KOR.text = subject.szKoreanSubject;
                    ulSubject_KOR.gameObject.SetActive(true);
                }
            }
            else if(PlayerData.SettingsLanguage != Language.JPN)
            {
                ulSubject.text = subject.szSubject;
            }

            bIsDarkBG                       = isDarkBG;
            usBackground.spriteName         = bIsDarkBG ? "random_test_theme_01" : "random_test_theme_02";
        }

        // Subject 선택함
        public void OnSelectSubject()
        {
            // Each call flips the state, so a second tap on the same cell deselects it.
            bIsSelected = !bIsSelected;

            if (bIsSelected == true)
            {
                ulSubject.color = Color.white;
                ulSubject_KOR.color = Color.white;
            
                usBackground.spriteName = Themes.Current.sentenceKeypadOn;
            }
            else
            {
                ulSubject.color = Color.gray;
                ulSubject_KOR.color = Color.gray;

                usBackground.spriteName = bIsDarkBG ? "random_test_theme_01" : "random_test_theme_02";
            }
        }

    }
}
