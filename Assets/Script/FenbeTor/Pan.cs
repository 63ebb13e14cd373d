using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace FenbeTor
{
    /// <summary>
    /// The letter wheel. Load decodes the level's letters and lays them out on a circle as PanLetter children. A swipe
    /// selects letters (pointer down on one, enter on the next ones, going back to the previous one
    /// takes the last one off), draws the line through them and, on release, hands the word to the
    /// game's answer check.
    /// </summary>
    public class Pan : MonoBehaviour
    {
        public Image deskImage;
        public DrawLines lineDrawer;
        /// <summary>
        /// Shows the word being swiped.
        /// </summary>
        public Text wordText;
        public float radius = 150f;
        public List<PanLetter> panLettersList = new List<PanLetter>();

        private BaseGame game;
        private string word;
        private readonly List<PanLetter> selectedLetters = new List<PanLetter>();
        private WordCollector wordCollector;

        public void Load(BaseGame game, string word)
        {
            this.game = game;
            this.word = word = DESEncrypt.DesDecrypt(word);
            GameObject prefab = Resources.Load<GameObject>("PanLetter");
            for (int i = 0; i < word.Length; i++)
            {
                PanLetter panLetter = Instantiate(prefab, transform).GetComponent<PanLetter>();
                panLetter.Init(this, i, word[i].ToString().ToUpper());
                panLettersList.Add(panLetter);
            }
            Layout(0f);
            wordText.text = string.Empty;
            wordCollector = new WordCollector();
            wordCollector.OnInit();
        }

        void Update()
        {
            if (wordCollector != null)
            {
                wordCollector.Update();
            }
        }

        /// <summary>
        /// Reports the words tried in this level, when the report config asks for it.
        /// </summary>
        public void ReportWordList(string word)
        {
            wordCollector.ReportWordList(word);
        }

        /// <summary>
        /// The shuffle button: the letters change places on the wheel.
        /// </summary>
        public void Shuffle()
        {
            for (int i = panLettersList.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                PanLetter temp = panLettersList[i];
                panLettersList[i] = panLettersList[j];
                panLettersList[j] = temp;
            }
            Layout(0.2f);
            Sound.instance.Play(Sound.Others.Shuffle);
            ReportDataManager.PlaySceneSortButtonClick(AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld.ToString(), AppFacade.Instance.GetDataManager().LevelData.CurrentLevel.ToString());
        }

        private void Layout(float duration)
        {
            for (int i = 0; i < panLettersList.Count; i++)
            {
                // Clockwise from the top: with 4 letters, top, right, bottom, left.
                double angle = 2 * System.Math.PI * i / panLettersList.Count;
                Vector3 position = new Vector3((float)System.Math.Sin(angle), (float)System.Math.Cos(angle), 0f) * radius;
                if (duration > 0f)
                {
                    panLettersList[i].transform.DOLocalMove(position, duration);
                }
                else
                {
                    panLettersList[i].transform.localPosition = position;
                }
            }
        }

        public void OnLetterDown(PanLetter letter)
        {
            if (!lineDrawer.canControl || game.IsGameFinish())
            {
                return;
            }
            ClearSelection();
            Select(letter);
        }

        public void OnLetterEnter(PanLetter letter)
        {
            if (selectedLetters.Count == 0)
            {
                return;
            }
            if (!letter.isSelected)
            {
                Select(letter);
            }
            else if (selectedLetters.Count > 1 && selectedLetters[selectedLetters.Count - 2] == letter)
            {
                selectedLetters[selectedLetters.Count - 1].SetSelected(false);
                selectedLetters.RemoveAt(selectedLetters.Count - 1);
                ShowSelection();
            }
        }

        /// <summary>
        /// The end of a swipe: words of two letters or more go to the answer check.
        /// </summary>
        public void OnLetterUp()
        {
            if (selectedLetters.Count == 0)
            {
                return;
            }
            string guess = GetSelectedWord();
            ClearSelection();
            if (guess.Length > 1)
            {
                wordCollector.CollectReportWord(guess);
                game.AnswerCheckList(guess);
            }
        }

        private void Select(PanLetter letter)
        {
            letter.SetSelected(true);
            selectedLetters.Add(letter);
            ShowSelection();
            Sound.instance.PlaySelectLetter(selectedLetters.Count);
        }

        private void ClearSelection()
        {
            foreach (PanLetter letter in selectedLetters)
            {
                letter.SetSelected(false);
            }
            selectedLetters.Clear();
            lineDrawer.DestroyLine();
            wordText.text = string.Empty;
        }

        private void ShowSelection()
        {
            List<Vector2> points = new List<Vector2>();
            foreach (PanLetter letter in selectedLetters)
            {
                points.Add(letter.transform.position);
            }
            lineDrawer.Draw(points);
            wordText.text = GetSelectedWord().ToUpper();
        }

        /// <summary>
        /// The word in the letters of the level data, so it compares with the level's answers.
        /// </summary>
        private string GetSelectedWord()
        {
            StringBuilder sb = new StringBuilder();
            foreach (PanLetter letter in selectedLetters)
            {
                sb.Append(word[letter.index]);
            }
            return sb.ToString();
        }
    }
}
