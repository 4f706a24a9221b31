using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One character's stats, one row of Resources/Data/Characters.csv, in the units Battle.ApplyData
/// divides: milliseconds for times, hundredths for speeds, boxes for the special's distance.
/// </summary>
public class CsvData
{
	public string Name;
	public int PepperCooldown;
	public int PepperSpeed;
	public int PepperTime;
	public int SpecCooldown;
	public int SpecDistance;
	public int MoveSpeed;
}

public static class CsvLoader
{
	public static List<CsvData> CsvData = new List<CsvData>();

	/// <summary>
	/// Reads the rows after the header line, columns in the order of CsvData's fields.
	/// </summary>
	public static void Load()
	{
		CsvData = new List<CsvData>();
		var lines = Resources.Load<TextAsset>("Data/Characters").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		for (var i = 1; i < lines.Length; i++)
		{
			var cells = lines[i].Split(',');
			CsvData.Add(new CsvData
			{
				Name = cells[0].Trim(),
				PepperCooldown = int.Parse(cells[1]),
				PepperSpeed = int.Parse(cells[2]),
				PepperTime = int.Parse(cells[3]),
				SpecCooldown = int.Parse(cells[4]),
				SpecDistance = int.Parse(cells[5]),
				MoveSpeed = int.Parse(cells[6])
			});
		}
	}
}
