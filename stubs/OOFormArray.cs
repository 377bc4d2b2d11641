// Stand-in for OOFormArray, the table reader the game uses: tab-separated text, one row a line, row 0 the column names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class OOFormArray
{
    public int mRowCount;
    public int mColumnCount;
    List<string[]> mRows = new List<string[]>();
    int mCurrentRow;

    public static OOFormArray GetForm(string text)
    {
        OOFormArray array = new OOFormArray();
        foreach (string line in text.Replace("\r", "").Split('\n')) { array.mRows.Add(line.Split('\t')); }
        array.mRowCount = array.mRows.Count;
        array.mColumnCount = array.mRows[0].Length;
        return array;
    }

    public static OOFormArray ReadFromResources(string path)
    {
        return GetForm(((TextAsset)Resources.Load(path)).text);
    }

    public void SetCurrentRow(int row) { mCurrentRow = row; }

    public string GetString(int column) { return GetCell(mCurrentRow, column); }
    public string GetString(string columnName) { return GetString(Array.IndexOf(mRows[0], columnName)); }
    public int GetInt(int column) { int value; int.TryParse(GetString(column), out value); return value; }
    public int GetInt(string columnName) { return GetInt(Array.IndexOf(mRows[0], columnName)); }

    // A new T whose public fields are filled from the columns of the same name.
    public T GetObject<T>(int row)
    {
        T rowObject = Activator.CreateInstance<T>();
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            string cell = GetCell(row, Array.IndexOf(mRows[0], field.Name));
            if (cell != string.Empty) { field.SetValue(rowObject, Convert.ChangeType(cell, field.FieldType, CultureInfo.InvariantCulture)); }
        }
        return rowObject;
    }

    string GetCell(int row, int column)
    {
        string[] cells = mRows[row];
        return column >= 0 && column < cells.Length ? cells[column] : string.Empty;
    }
}
