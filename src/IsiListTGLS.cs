/*
 * Shows one competition date row, formatting the start timestamp as an Indonesian weekday, day,
 * month name and year, and passes its date and mode to CompetisiS.klikInfo when tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IsiListTGLS : MonoBehaviour
{
	public Text titleT;
	public Text tglT;

	private int id_tkom;
	private int tkom_tmode;

	private string tglComp = string.Empty;

	public void init(int _id_tkom, int _tkom_tmode, string tkom_name, int tkom_regprice, int tkom_tprize, string tkom_start)
	{
		id_tkom = _id_tkom;
		tkom_tmode = _tkom_tmode;

		// DateTime.Parse supplies only the weekday; the day, month and year shown come from
		// splitting the date part before 'T' on '-' as year, month, day.
		DateTime date = DateTime.Parse(tkom_start);
		string[] jamSplit = tkom_start.Split(new char[]
		{
			'T'
		});
		tglComp = jamSplit[0];

		string[] tglSplit = jamSplit[0].Split(new char[]
		{
			'-'
		});

		tglT.text = convertHari(date.DayOfWeek.ToString()) + ", " + tglSplit[2] + " " + convertBln(tglSplit[1]) + " " + tglSplit[0];
		titleT.text = tkom_name;
	}

	/// <summary>
	/// Maps English DayOfWeek names to Indonesian; any other input yields an empty string.
	/// </summary>
	private string convertHari(string day)
	{
		string hasil = string.Empty;
		if (day == "Sunday")
		{
			hasil = "Minggu";
			return hasil;
		}
		if (day == "Monday")
		{
			hasil = "Senin";
			return hasil;
		}
		if (day == "Tuesday")
		{
			hasil = "Selasa";
			return hasil;
		}
		if (day == "Wednesday")
		{
			hasil = "Rabu";
			return hasil;
		}
		if (day == "Thursday")
		{
			hasil = "Kamis";
			return hasil;
		}
		if (day == "Friday")
		{
			hasil = "Jum'at";
			return hasil;
		}
		if (day == "Saturday")
		{
			hasil = "Sabtu";
			return hasil;
		}
		return hasil;
	}

	/// <summary>
	/// Expects a two-digit month with a leading zero, so "1" and "13" both yield an empty string.
	/// </summary>
	private string convertBln(string bln)
	{
		string hasil = string.Empty;
		if (bln == "01")
		{
			hasil = "Januari";
			return hasil;
		}
		if (bln == "02")
		{
			hasil = "Februari";
			return hasil;
		}
		if (bln == "03")
		{
			hasil = "Maret";
			return hasil;
		}
		if (bln == "04")
		{
			hasil = "April";
			return hasil;
		}
		if (bln == "05")
		{
			hasil = "Mei";
			return hasil;
		}
		if (bln == "06")
		{
			hasil = "Juni";
			return hasil;
		}
		if (bln == "07")
		{
			hasil = "Juli";
			return hasil;
		}
		if (bln == "08")
		{
			hasil = "Agustus";
			return hasil;
		}
		if (bln == "09")
		{
			hasil = "September";
			return hasil;
		}
		if (bln == "10")
		{
			hasil = "Oktober";
			return hasil;
		}
		if (bln == "11")
		{
			hasil = "November";
			return hasil;
		}
		if (bln == "12")
		{
			hasil = "Desember";
			return hasil;
		}
		return hasil;
	}

	/// <summary>
	/// Sends the date part, the mode and the already formatted date label.
	/// </summary>
	public void klikInfo()
	{
		CompetisiS.instance.klikInfo(tglComp, tkom_tmode, tglT.text);
	}
}
