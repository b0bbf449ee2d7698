/*
 * Tests the CSV table reader, the encoded prefs store, cave locking and purchase, and the
 * achievement queue, each from a reset engine and through public calls and PlayerPrefs.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so every test starts after Engine.Reset.
	/// </summary>
	public DataTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void CsvReadsHeaderRowsAndEscapes()
	{
		string oldPath = Engine.resourcesPath;
		string folder = Path.Combine(Path.GetTempPath(), "csvtest" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "Data"));
		// The last row has an empty first cell and is expected to be dropped, leaving two rows;
		// the Gem row has a space-padded Name and an empty Count.
		File.WriteAllText(Path.Combine(folder, "Data", "table.csv"),
			"Id,Name,Count\ngold,\"Say/c /qhi/q\"\\nok,5\nGem, It ,\n,dropped,1\n");
		scCSV csv = new scCSV();
		try
		{
			Engine.resourcesPath = folder;
			csv.LoadCSVFromResource("Data/table");
		}
		finally
		{
			// The path is restored and the folder deleted before any assertion, so the checks
			// below read only what the load kept in memory.
			Engine.resourcesPath = oldPath;
			Directory.Delete(folder, true);
		}

		Assert.True(csv.HasHeader());
		Assert.Equal(2, csv.Length());
		Assert.Equal(3, csv.Width());
		Assert.Equal("Say, 'hi'\nok", csv.Get(0, "NAME"));
		Assert.Equal("It", csv.Get(1, 1));
		Assert.Equal(5, csv.GetInt(0, "count"));
		// Find matches the first column without regard to case and gives -1 when nothing matches.
		Assert.Equal(1, csv.Find("GEM"));
		Assert.Equal(0, csv.Find("Gold"));
		Assert.Equal(-1, csv.Find("silver"));
		Assert.Throws<FormatException>(delegate { csv.GetInt(1, "Count"); });

		// Windows line endings with a blank line, read where the decimal mark is a comma
		csv.LoadCSVFromString("Id,Price\r\ngold,1.5\r\n\r\ngem,2\r\n");
		// The blank line between the CRLF rows is skipped, so gem is row 1.
		Assert.Equal(2, csv.Length());
		Assert.Equal("2", csv.Get(1, "price"));
		// A clone of the read-only invariant culture is changed to use a comma as its decimal
		// mark.
		CultureInfo device = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		device.NumberFormat.NumberDecimalSeparator = ",";
		device.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo oldCulture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = device;
		try
		{
			// 1.5 must parse the same by column name and by index, whatever the current culture.
			Assert.Equal(1.5f, csv.GetFloat(0, "Price"));
			Assert.Equal(1.5f, csv.GetFloat(0, 1));
		}
		finally
		{
			CultureInfo.CurrentCulture = oldCulture;
		}
	}

	[Fact]
	public void CryptStoresEncodedAndReadsBack()
	{
		scCrypt crypt = new scCrypt();
		crypt.SaveToPrefs("_Gold", "1234");
		Assert.NotEqual("1234", PlayerPrefs.GetString("_Gold"));
		Assert.Equal("1234", crypt.LoadFromPrefs("_Gold", "0"));

		// a missing pref gives the default and stores it encoded (a short name is padded)
		Assert.Equal("50", crypt.LoadFromPrefs("hp", "50"));
		Assert.NotEqual("50", PlayerPrefs.GetString("hp"));
		// Decode takes the pref's name as its second argument.
		Assert.Equal("50", scCrypt.Decode(PlayerPrefs.GetString("hp"), "hp"));
	}

	[Fact]
	public void CaveLocksByTypeUnlockAndPurchase()
	{
		WorldsInfo worlds = new WorldsInfo();
		worlds.caves = new CaveInfo[] {
			new CaveInfo { name = "Free", type = 0 },
			new CaveInfo { name = "Pay", type = (int)CaveInfo.CaveAttribute.PAYUNLOCK },
			new CaveInfo { name = "Charm", type = (int)CaveInfo.CaveAttribute.CHARMUNLOCK },
			new CaveInfo { name = "Star", type = (int)CaveInfo.CaveAttribute.STARUNLOCK } };

		Assert.False(worlds.IsLocked("Free"));
		// A pay-to-unlock cave does not count as locked; whether it is bought is tracked apart
		// through IsPurchased.
		Assert.False(worlds.IsLocked("Pay"));
		Assert.True(worlds.IsLocked("Charm"));
		Assert.True(worlds.IsLocked("Star"));
		WorldsInfo.Unlock("Star");
		Assert.False(worlds.IsLocked("Star"));
		Assert.True(worlds.IsLocked("Charm"));
		WorldsInfo.Unlock("Charm");
		Assert.False(worlds.IsLocked("Charm"));

		Assert.False(WorldsInfo.IsPurchased("Pay"));
		WorldsInfo.Purchase("Pay");
		Assert.True(WorldsInfo.IsPurchased("Pay"));
	}

	[Fact]
	public void UnlockCharacterQueuesOnce()
	{
		Achievements.UnlockCharacter("charCrystal");
		// The repeated call adds nothing; entries are joined by commas in call order, each with an
		// Unlock prefix.
		Achievements.UnlockCharacter("charCrystal");
		Achievements.UnlockCharacter("charJade");
		Assert.Equal("UnlockcharCrystal,UnlockcharJade", PlayerPrefs.GetString("Achievements"));
	}
}
