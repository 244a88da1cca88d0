/*
 * Keeps the parameters for the question-count screen and takes the allowed range from their
 * "cur_process_words" list. ApplyQuestionCount reads the chosen count from the view's field and
 * trims that list.
 */
using System.Collections.Generic;
using Belvovo;
using UnityEngine;

namespace Stores.Connect
{    
    public class QCountSelectorModel
    {
        public QCountSelectorView cView;
        public QCountSelectorController cController;
        public ObjectMap cPrevParameters;

        public List<Word> WordList { get { return cPrevParameters.GetValue<List<Word>>("cur_process_words", null); } }     
        public int MinWordCount { get { return 1; } }
        public int MaxWordCount { get { return WordList.Count; } }  

        // - Public Methods -
        public void LinkParameters(ObjectMap parameters) { cPrevParameters = parameters; }

        /// <summary>
        /// Strips the 15-character label prefix, parses the number and drops every word from that
        /// index on, keeping the first cnt words. For example, 40 words with a count of 25 leave
        /// the first 25.
        /// </summary>
        public void ApplyQuestionCount()
        {
            int cnt = int.Parse(cView.uiCount.value.Remove(0, 15));

            List<Word> wordList = WordList;
            if (cnt == wordList.Count) return;

            wordList.RemoveRange(cnt, wordList.Count - cnt);
        }

        // - Private Methods -
        public void LinkGroup(QCountSelectorView view, QCountSelectorController controller) 
        { 
            cView = view; 
            cController = controller; 
        }
    }
}
