/*
 * Parses CSV text into row dictionaries keyed by header name. The rows are kept both in file order
 * (DataList) and by first-column id (Datadic). Both constructors feed Parse, which splits the
 * text, fits each row to the header and rebuilds the id index. Lookups never throw on bad rows,
 * ids or columns: they return MISSING. The numeric getters then read MISSING as -1 and text that
 * won't parse as 0.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// 配置表读取：首行为列名，其后每行一条记录，第一列为记录 id。
/// 按行号（从 0 开始）或按 id 取值；找不到的 id 或列返回 "-1"（数值为 -1）。
/// 数组单元格以 '|' 分隔。
/// </summary>
public class CSVReader
{
    public const string MISSING = "-1";

    /// <summary>表名（Resources 下的文件名）</summary>
    public string FileName;
    /// <summary>按行号排列的记录</summary>
    public List<Dictionary<string, string>> DataList = new List<Dictionary<string, string>>();
    /// <summary>按 id（第一列）索引的记录</summary>
    public Dictionary<string, Dictionary<string, string>> Datadic = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Header of the first column, which stays null when no content was parsed.
    /// </summary>
    string m_idColumn;

    /// <summary>读取 Resources/fileName 表</summary>
    public CSVReader(string fileName)
    {
        FileName = fileName;
        TextAsset asset = Resources.Load<TextAsset>(fileName);
        // A missing asset leaves the table empty rather than failing.
        Parse(asset != null ? asset.text : null);
    }

    /// <summary>从已有文本建表（如服务器下发的表）</summary>
    public CSVReader(string fileName, string content)
    {
        FileName = fileName;
        Parse(content);
    }

    void Parse(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return;
        }
        List<List<string>> lines = SplitLines(content);
        if (lines.Count == 0)
        {
            return;
        }
        List<string> header = lines[0];
        m_idColumn = header[0];
        for (int i = 1; i < lines.Count; i++)
        {
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int c = 0; c < header.Count; c++)
            {
                // Short rows are padded with empty strings, and cells beyond the header are
                // dropped.
                row[header[c]] = c < lines[i].Count ? lines[i][c] : string.Empty;
            }
            DataList.Add(row);
        }
        RefreshDataDic();
    }

    /// <summary>CSV 拆分：支持引号包起的单元格（内含逗号、换行、""），跳过空行</summary>
    static List<List<string>> SplitLines(string content)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        // Runs one step past the end with a virtual newline, so the last line is flushed even
        // without a trailing break.
        for (int i = 0; i <= content.Length; i++)
        {
            char ch = i < content.Length ? content[i] : '\n';
            if (quoted)
            {
                // Inside quotes, a doubled quote becomes one literal quote, and commas and
                // newlines are kept as text.
                if (ch == '"' && i + 1 < content.Length && content[i + 1] == '"') { cell.Append('"'); i++; }
                else if (ch == '"') quoted = false;
                else cell.Append(ch);
            }
            else if (ch == '"') quoted = true;
            else if (ch == ',') { cells.Add(cell.ToString()); cell.Length = 0; }
            else if (ch == '\n')
            {
                // Only the cell that ends a line loses a trailing carriage return, so CRLF files
                // parse like LF files.
                cells.Add(cell.ToString().TrimEnd('\r'));
                cell.Length = 0;
                // A line holding a single empty cell is blank and skipped, but a line of only
                // commas is kept.
                if (cells.Count > 1 || cells[0].Length > 0)
                {
                    lines.Add(cells);
                }
                cells = new List<string>();
            }
            else if (ch != '\uFEFF') cell.Append(ch);
        }
        return lines;
    }

    /// <summary>按 DataList 重建 Datadic（id 重复时取第一条）</summary>
    public void RefreshDataDic()
    {
        Datadic.Clear();
        foreach (Dictionary<string, string> row in DataList)
        {
            string id = null;
            if (m_idColumn != null)
            {
                row.TryGetValue(m_idColumn, out id);
            }
            else
            {
                // Without a header column, the first value the dictionary enumerates is used as
                // the id.
                foreach (string value in row.Values) { id = value; break; }
            }
            if (id != null && !Datadic.ContainsKey(id))
            {
                Datadic.Add(id, row);
            }
        }
    }

    public int num()
    {
        return DataList.Count;
    }

    static string Cell(Dictionary<string, string> row, string key)
    {
        string value;
        if (row == null || key == null || !row.TryGetValue(key, out value))
        {
            return MISSING;
        }
        return value;
    }

    static int ToInt(string value)
    {
        int i;
        // Example: "12" gives 12, "2.7" falls back to 2, MISSING gives -1 and "abc" gives 0.
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
        {
            return i;
        }
        // 表中填了小数时取整数部分
        return (int)ToFloat(value);
    }

    static float ToFloat(string value)
    {
        float f;
        // When parsing fails, TryParse leaves f at 0, so empty or non-numeric cells read as 0.
        float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
        return f;
    }

    // ---------- 按行号 ----------
    public string get(int row, string key)
    {
        // Out-of-range rows pass null to Cell and read as MISSING.
        return Cell(row >= 0 && row < DataList.Count ? DataList[row] : null, key);
    }

    public int getInt(int row, string key)
    {
        return ToInt(get(row, key));
    }

    public float getFloat(int row, string key)
    {
        return ToFloat(get(row, key));
    }

    // ---------- 按 id ----------
    public string getById(string id, string key)
    {
        Dictionary<string, string> row = null;
        if (id != null)
        {
            Datadic.TryGetValue(id, out row);
        }
        return Cell(row, key);
    }

    public int getIntById(string id, string key)
    {
        return ToInt(getById(id, key));
    }

    public float getFloatById(string id, string key)
    {
        return ToFloat(getById(id, key));
    }

    public string[] getArrayById(string id, string key)
    {
        // A missing id or column yields a one-element array holding MISSING, not an empty array.
        return getById(id, key).Split('|');
    }
}
