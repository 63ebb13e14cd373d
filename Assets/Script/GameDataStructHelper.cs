/// <summary>
/// Plain data holders: item types placed by row and column, each answer's first-letter position and
/// orientation flag, and a cell paired with its grid position.
/// </summary>
public class ItemLayout
{
    public ItemInfo[] itemDataList;
}

public class ItemInfo
{
    public int type;
    public int row;
    public int col;
}

public class AnswerInfo
{
    public string answer;
    public int isHorizontal;
    public int firstLetterRow;
    public int firstLetterCol;
}

public class WordCell
{
    public int row;
    public int col;
    public Cell cell;

    public WordCell(int _row, int _col, Cell _cell)
    {
        row = _row;
        col = _col;
        cell = _cell;
    }
}
