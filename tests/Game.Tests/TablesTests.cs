using System.Collections.Generic;
using dataconfig;
using Xunit;

// Config tables (src/Resources/*.csv) read through the game's own code.
public class TablesTests : GameTest
{
    [Fact]
    public void MaxLevelIsTheLastHeroUpRow()
    {
        // hero_up ends with hero 303 level 10.
        Assert.Equal(10, GameDefine.MaxLevel);
    }

    [Fact]
    public void PvpFactorPicksTheRowByPower()
    {
        // player_ce thresholds 1000/3000/6000/10000: below the first uses row 0, [1000,3000) row 1,
        // at or above the last the last row.
        PVP_factor low = PVP_PublicMethod.GetFactor(500);
        PVP_factor mid = PVP_PublicMethod.GetFactor(2000);
        PVP_factor top = PVP_PublicMethod.GetFactor(50000);
        Assert.Equal(0.5f, low.enemy_hp, 3);
        Assert.Equal(0.024f, mid.enemy_atk_demage, 3);
        Assert.Equal(3.5f, mid.enemy_fort_hp, 3);
        Assert.Equal(4.5f, top.enemy_fort_hp, 3);
    }

    [Fact]
    public void PvpDivisionsAndBaseLevelsFollowTheThresholds()
    {
        // PVP_points: division d starts at (d-1)*100, 25 divisions.
        Assert.Equal(4, PVP_PublicMethod.GetDivision(350));
        Assert.Equal(25, PVP_PublicMethod.GetDivision(99999));
        Assert.Equal("青铜Ⅱ", PVP_PublicMethod.GetDivisionText(350));
        // PVP_base_level: EXP_total 0/100/300/600/1000.
        Assert.Equal(3, PVP_PublicMethod.GetBaseLevel(400));
        Assert.Equal(5, PVP_PublicMethod.GetBaseLevel(5000));
        // rank_name: a listed rank gets its title, anything else the last one.
        Assert.Equal("亚军", PVP_PublicMethod.GetRankTitle("2"));
        Assert.Equal("精英", PVP_PublicMethod.GetRankTitle("99"));
    }

    [Fact]
    public void AdventureLevelPreloadListsEachEnemyModelOnce()
    {
        // level 4 from the menu's map
        BattleTests.ToMenu(3);
        BattleTests.EnterLevel(4);
        Assert.Equal("PlayScene_1", UnityEngine.Application.loadedLevelName);
        Assert.Equal(1, GlobalLevelData.Instance.GetLevelConfigData().getIntById("4_1", "no"));

        // level_all rows of level 4 name enemies 1001, 1001, 1002 (models 1, 1, 2).
        CSVReader csv = GlobalLevelData.Instance.GetEnemyCsv();
        List<string> names = new List<string>(csv.Datadic.Keys);
        Assert.Equal(new[] { "enemy1", "enemy2" }, names);
        Assert.Same(csv, GlobalLevelData.Instance.GetEnemyCsv());
    }

    [Fact]
    public void ServerSentTableReadsQuotedCellsAndMissingIdsAsMinusOne()
    {
        // Fort tables come from the server as CSV text (PVP_PublicMethod.EnterLevel).
        CSVReader fort = new CSVReader("fort_level", "ID,level_mode,player_move_point,name\r\n1,4,\"a|b\",\"x, \"\"y\"\"\"\r\n");
        Assert.Equal(1, fort.num());
        Assert.Equal(4, fort.getIntById("1", "level_mode"));
        Assert.Equal(new[] { "a", "b" }, fort.getArrayById("1", "player_move_point"));
        Assert.Equal("x, \"y\"", fort.get(0, "name"));
        // A missing id or column reads as "-1" (-1 as a number): GetMaxLevelCount stops there.
        Assert.Equal("-1", fort.getById("2", "name"));
        Assert.Equal(-1, fort.getIntById("1", "no"));
        Assert.Equal(-1, level.Instance().getIntById("4_2", "no"));
    }
}
