using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The table Resources/Localization.txt: tab-separated, a key and then a column for each language code.
public class LocalizationManager
{
	private Dictionary<string, string[]> _table;
	private List<string> _codes;
	private int _column = 1;

	public bool IsAvailable { get; private set; }

	public List<string> Codes
	{
		get
		{
			Load();
			return _codes;
		}
	}

	private void Load()
	{
		if (_table == null)
		{
			string[][] rows = Resources.Load<TextAsset>("Localization").text.Split('\n').Select(x => x.TrimEnd('\r').Split('\t')).ToArray();
			_codes = rows[0].Skip(1).ToList();
			_table = new Dictionary<string, string[]>();
			foreach (string[] row in rows.Skip(1))
			{
				_table[row[0]] = row;
			}
		}
	}

	public void Bind(string code)
	{
		_column = Codes.IndexOf(code) + 1;
		IsAvailable = _column > 0;
	}

	public string GetValue(string key)
	{
		Load();
		string[] row;
		return key != null && _table.TryGetValue(key, out row) && _column > 0 && _column < row.Length ? row[_column] : string.Empty;
	}
}
