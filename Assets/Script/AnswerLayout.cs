using System;

/// <summary>
/// Grid places of a level's answers, e.g.
/// {"answerDataList":[{"answer":"CAT","isHorizontal":1,"firstLetterRow":0,"firstLetterCol":0}]}.
/// </summary>
public class AnswerLayout
{
    public AnswerInfo[] answerDataList;

    public AnswerInfo GetAnswerInfo(string answer)
    {
        foreach (AnswerInfo info in answerDataList)
        {
            if (string.Equals(info.answer, answer, StringComparison.OrdinalIgnoreCase))
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Cells on each side of the square grid that holds every answer.
    /// </summary>
    public int GetSize()
    {
        int size = 0;
        foreach (AnswerInfo info in answerDataList)
        {
            int rows = info.firstLetterRow + (info.isHorizontal == 1 ? 1 : info.answer.Length);
            int cols = info.firstLetterCol + (info.isHorizontal == 1 ? info.answer.Length : 1);
            size = Math.Max(size, Math.Max(rows, cols));
        }
        return size;
    }
}
