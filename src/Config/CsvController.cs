using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// Reads a config table Resources/Config/&lt;name&gt;.csv (UTF-8): cells split by ',', the first row
    /// names the fields, the first column is the int key.
    /// </summary>
    public static class CsvController
    {
        /// <param name="hasTypeRow">a row of field types follows the names and is skipped</param>
        /// <param name="hasDescRow">a row of column descriptions follows (after the type row) and is skipped</param>
        public static Dictionary<int, T> LoadCsvData<T>(string name, bool hasTypeRow, bool hasDescRow) where T : new()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", name + ".csv");
            var lines = File.ReadAllLines(path, Encoding.UTF8);
            var names = lines[0].Split(',');
            var result = new Dictionary<int, T>();
            for (var i = 1 + (hasTypeRow ? 1 : 0) + (hasDescRow ? 1 : 0); i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                var cells = lines[i].Split(',');
                var row = new T();
                for (var c = 0; c < names.Length && c < cells.Length; c++)
                {
                    SetMember(row, names[c].Trim(), cells[c].Trim());
                }
                result[int.Parse(cells[0].Trim(), CultureInfo.InvariantCulture)] = row;
            }
            return result;
        }

        // Sets a public field or settable property of type int, float or string; an empty cell keeps the default.
        private static void SetMember(object row, string name, string cell)
        {
            var field = row.GetType().GetField(name);
            var prop = field == null ? row.GetType().GetProperty(name) : null;
            var type = field != null ? field.FieldType : prop != null && prop.CanWrite ? prop.PropertyType : null;
            if (type == null || cell.Length == 0) return;
            object value = type == typeof(int) ? int.Parse(cell, CultureInfo.InvariantCulture)
                : type == typeof(float) ? float.Parse(cell, CultureInfo.InvariantCulture)
                : cell;
            if (field != null) field.SetValue(row, value);
            else prop.SetValue(row, value);
        }
    }
}
