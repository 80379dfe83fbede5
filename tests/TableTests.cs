using System.Collections.Generic;
using Google2u;
using Xunit;

/// <summary>
/// Covers row lookup by index, by id name and by enum, and how bad cells and unknown ids are
/// reported.
/// </summary>
public class TableTests : GameTest
{
    [Fact]
    public void RowsAreFoundByIndexAndNameAndUnknownNamesLogAnError()
    {
        characterRow _row = character.Instance.GetRow("Character_18");
        weaponRow _weapon = weapon.Instance.GetRow("Weapon_" + _row._weapon_id + "_Upgrade");

        Assert.Same(character.Instance.Rows[18], _row);
        Assert.Same(_row, character.Instance.GetRow(character.rowIds.Character_18));
        Assert.Equal("Gyro", _row.GetStringData("name"));
        // Column 6 holds weapon_id. Indexing one past the last column returns an empty string
        // instead of throwing.
        Assert.Equal("101", _row[6]);
        Assert.Equal(string.Empty, _row[_row.Length]);
        Assert.Contains("{weapon_id : 101} ", _row.ToString());
        Assert.Same(weapon.Instance.Rows[20], _weapon);
        Assert.Equal(_weapon.GetStringData("max_magazine"), _weapon[27]);

        // Lookup goes by row id, not by the row's name field, so "Gyro" is unknown; each table
        // returns null and logs the same message.
        Assert.Null(character.Instance.GetRow("Gyro"));
        Assert.True(Logged("Error: Gyro is not a member of the rowIds enumeration."));
        Assert.Null(weapon.Instance.GetGenRow("Weapon_999"));
        Assert.True(Logged("Error: Weapon_999 is not a member of the rowIds enumeration."));
        Assert.Null(char_skill.Instance.GetRow("Skill_99"));
        Assert.True(Logged("Error: Skill_99 is not a member of the rowIds enumeration."));
    }

    [Fact]
    public void BadNumericCellIsLoggedAndLeftZero()
    {
        // One bad cell becomes 0 and is logged, while the cells after it still parse.
        delete_reward_tableRow _reward = new delete_reward_tableRow("Delete_01", "10", "x5", "3", "1", "2", "3");
        headshot_rate_tableRow _rate = new headshot_rate_tableRow("Headshot_Rate_01", "abc");

        Assert.Equal(10, _reward._exp);
        Assert.Equal(0, _reward._food);
        Assert.Equal(3, _reward._water);
        Assert.True(Logged("Error: Failed To Convert _food string: x5 to int"));
        Assert.Equal(0f, _rate._levelup_dmg_add_rate);
        Assert.True(Logged("Error: Failed To Convert _levelup_dmg_add_rate string: abc to float"));
    }
}
