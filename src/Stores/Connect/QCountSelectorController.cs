/*
 * Handles the question-count screen. It clamps the number in the count field, goes back to the
 * subject selector, or trims the word list and moves on to the session.
 */
using Belvovo;
using UnityEngine;

namespace Stores.Connect
{   
    [RequireComponent(typeof(QCountSelectorView))]
    public class QCountSelectorController : MonoBehaviour
    {
        [HideInInspector]
        public QCountSelectorView cView;
        public QCountSelectorModel cModel;

        public void OnCountSubmit()
        {
            // The field holds the label prefix and the number, as ApplyQuestionCount reads it.
            int input = int.Parse(cView.uiCount.value.Remove(0, 15));
            // The bounds come from the model: at least 1 and at most the length of the word list.
            // With 30 words, an entry of 45 becomes 30 and 0 becomes 1.
            int min = cModel.MinWordCount;
            int max = cModel.MaxWordCount;

            // 입력값이 유효하지 않다면
            if (input < min || input > max)
            {
                input = Mathf.Clamp(input, min, max);
                cView.uiCount.value = "선택된 테스트 단어 수 : " + input.ToString();
            }
            cView.uiCount.value = "선택된 테스트 단어 수 : " + input.ToString();
        }

        public void OnPrevMenu() 
        {
            AppController.TransitionView(cView, ViewTypes.SubjectSelectorView, true, cModel.cPrevParameters);
        }

        /// <summary>
        /// The list is trimmed before ProcessView opens with the same parameters, so the session
        /// starts with the chosen count.
        /// </summary>
        public void OnNextMenu()
        {
            cModel.ApplyQuestionCount();
            AppController.TransitionView(cView, ViewTypes.ProcessView, false, cModel.cPrevParameters);
        }

        // - Private Methods -
        public void LinkGroup(QCountSelectorView view, QCountSelectorModel model) 
        { 
            cView = view; 
            cModel = model; 
        }
    }
}
