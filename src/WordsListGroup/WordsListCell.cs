/*
 * One row of the word list, showing a word, up to two definition rows with type sprites, and a
 * selection toggle bound to a model item. Initialize lays out the row for one or two definitions
 * and fills it from the word's type variants. Toggling writes back to the item and asks the model
 * to refresh the select-all labels. The listen button plays the word's audio.
 */
using UnityEngine;
using System;

namespace WordsListGroup
{
    public class WordsListCell : MonoBehaviour
    {
        public UILabel ulWord;
        public UIToggle utgSelect;
        public UISprite usType;
        public UILabel ulDefinition;

        public UISprite usType2;
        public UILabel ulDefinition2;

        public UISprite usRel;
        public UILabel ulRelWord;

        /// <summary>
        /// Initialize replaces this on every run, so toggles always write to the item last shown.
        /// </summary>
        public WordsListModel.Item cItem;

        public void Initialize(WordsListModel.Item item)
        {
            cItem = item;

            Word word = item.cWord;

            ulWord.text = word.szWord;

            // Counts how many of the word's type variants exist, looking only below
            // WordType.End.
            int variantCount = 0;
            for (int i = 0; i < (int)WordType.End; i++)
            {
                Word tmp = word.GetWordFromType((WordType)i);
                if (tmp != null)
                    ++variantCount;
            }

            Debug.Log("count : " + variantCount);

            // Two or more variants use the two-row layout, with rows 48 apart: -3 and -51 for the
            // definitions, -16 and -64 for the type sprites. Otherwise the second row is hidden
            // and the first row moves down to -19.
            if (variantCount > 1)
            {
                ulWord.gameObject.transform.localPosition = new Vector2(-250, 53);
                usType.transform.localPosition = new Vector2(-251, -16);
                usType2.transform.localPosition = new Vector2(-251, -64);
                ulDefinition.transform.localPosition = new Vector2(-200, -3);
                ulDefinition2.transform.localPosition = new Vector2(-200, -51);
                usType2.gameObject.SetActive(true);
                ulDefinition2.gameObject.SetActive(true);
            }
            else
            {
                ulWord.gameObject.transform.localPosition = new Vector2(-250, 37);
                usType.transform.localPosition = new Vector2(-251, -32);
                ulDefinition.transform.localPosition = new Vector2(-200, -19);
                usType2.gameObject.SetActive(false);
                ulDefinition2.gameObject.SetActive(false);
            }

            // Rows are filled by each variant's wordCount. The variant with wordCount 0 goes to
            // the first row, and any with wordCount from 1 up to variantCount-1 goes to the
            // second. With three variants numbered 0, 1 and 2, the second row ends up showing the
            // one numbered 2. A variant whose wordCount is variantCount or more is never shown.
            for (int i = 0; i < variantCount; i++)
            {
                for (int k = 0; k < (int)WordType.End; k++)
                {
                    Word tmpWord = word.GetWordFromType((WordType)k);

                    if (tmpWord != null && tmpWord.wordCount == i)
                    {
                        if (i == 0)
                        {
                            // The type is judged from the base word, while the sprite and text
                            // come from the variant tmpWord.
                            if (word.emType == WordType.None)
                            {
                                // A None type gets a 100-wide sprite. The definition moves right
                                // by 58 (from -200 to -142) and shrinks by 58 (from 464 to 406),
                                // so position plus width stays at 264 in both cases.
                                usType.SetDimensions(100, 42);

                                if (variantCount > 1)
                                	ulDefinition.transform.localPosition = new Vector2(-142, -3);
                                else
                                	ulDefinition.transform.localPosition = new Vector2(-142, -19);
                                    
                                ulDefinition.SetDimensions(406, 31);
                            }
                            else
                            {
                                usType.SetDimensions(42, 42);
                                if (variantCount > 1)
                                	ulDefinition.transform.localPosition = new Vector2(-200, -3);
                                else
                                	ulDefinition.transform.localPosition = new Vector2(-200, -19);

                                ulDefinition.SetDimensions(464, 31);
                            }

                            usType.spriteName = tmpWord.TypeToSpriteName();
                            ulDefinition.text = tmpWord.szDefinition;
                        }
                        else
                        {
                            // The j loop only requires some variant to exist. Its body reads
                            // tmpWord, not alterWord, and the break stops it once the second row
                            // is filled.
                            for (int j = 0; j < (int)WordType.End; j++)
                            {
                                Word alterWord = word.GetWordFromType((WordType)j);

                                if (alterWord != null)
                                {
                                    // A null, single-space or empty definition puts the single-row
                                    // layout back, even though variantCount chose two rows.
                                    if (tmpWord.szDefinition == null || tmpWord.szDefinition.Equals(" ") || tmpWord.szDefinition.Equals(String.Empty))
                                    {
                                        Debug.Log("2.........................................." + word.szWord);
                                        ulWord.gameObject.transform.localPosition = new Vector2(-250, 37);
                                        usType.transform.localPosition = new Vector2(-251, -32);
                                        ulDefinition.transform.localPosition = new Vector2(-200, -19);
                                        usType2.gameObject.SetActive(false);
                                        ulDefinition2.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        Debug.Log("1.........................................." + word.szWord);
                                        Debug.Log("alterWord.szDefinition : " + tmpWord.szDefinition);
                                        if (tmpWord.emType == WordType.None)
                                        {
                                            // Applies the same 58-unit trade between position and
                                            // width as the first row, at the second row's height
                                            // of -51.
                                            usType2.SetDimensions(100, 42);
                                            ulDefinition2.transform.localPosition = new Vector2(-142, -51);

                                            ulDefinition2.SetDimensions(406, 31);
                                        }
                                        else
                                        {
                                            usType2.SetDimensions(42, 42);
                                            ulDefinition2.transform.localPosition = new Vector2(-200, -51);
                                            ulDefinition2.SetDimensions(464, 31);
                                        }

                                        usType2.spriteName = tmpWord.TypeToSpriteName();
                                        ulDefinition2.text = tmpWord.szDefinition;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                }
            }

            // Sets the toggle from the item, so it matches the item shown rather than whatever it
            // held before.
            utgSelect.value = cItem.bIsSelected;
        }

        public void OnToggled()
        {
            cItem.bIsSelected = utgSelect.value;
            // The model then updates the select-all labels on the active bottom bars.
            WordsListView.I.cModel.CheckSelection();
        }

        public void OnListenButton()
        {
            // Volume is set to full before each play.
            VocaAudio.I.SetVolume(1f);
            VocaAudio.I.PlayAudio(AppPath.GetAudioPath(cItem.cWord));
        }
    }
}
