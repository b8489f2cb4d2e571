/*
 * Deals with GlobalVarSingleS.AcakKartu and checks that all 28 tiles go out once, seven to each
 * hand, with the first turn going to the holder of 0|0.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DealTests
{
    [Fact]
    public void AcakKartuDealsEveryTileOnceSevenEachAndTheDoubleBlankLeads()
    {
        GlobalVarSingleS.AcakKartu();

        List<List<int>>[] tangan = GlobalVarSingleS.arrPlayer;
        Assert.All(tangan, t => Assert.Equal(7, t.Count));
        // Tiles are keyed as a|b strings, so both the distinct count and the sorted comparison
        // with arrKartu work on plain strings.
        List<string> semua = tangan.SelectMany(t => t).Select(k => k[0] + "|" + k[1]).ToList();
        Assert.Equal(28, semua.Distinct().Count());
        Assert.Equal(GlobalVarSingleS.arrKartu.Select(k => k[0] + "|" + k[1]).OrderBy(s => s), semua.OrderBy(s => s));
        int pemegang = System.Array.FindIndex(tangan, t => t.Any(k => k[0] == 0 && k[1] == 0));
        Assert.Equal(pemegang, GlobalVarSingleS.turnPlayerKe);
    }
}
